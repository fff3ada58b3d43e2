// Stand-in for the DigitalPersona One Touch SDK, which no registry serves: no reader, no real matcher.
// A Sample, FeatureSet or Template holds the bytes read from its stream; features are a sample's bytes,
// and a feature set is verified when it holds bytes equal to the template's.
using System.IO;
using System.Linq;

namespace DPFP
{
    public class StreamData
    {
        public byte[] Bytes = new byte[0];

        public StreamData()
        {
        }

        public StreamData(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            Bytes = copy.ToArray();
        }
    }

    public class FeatureSet : StreamData
    {
        public FeatureSet()
        {
        }

        public FeatureSet(Stream stream) : base(stream)
        {
        }
    }

    public class Template : StreamData
    {
        public Template(Stream stream) : base(stream)
        {
        }
    }

    public class Sample : StreamData
    {
        public Sample(Stream stream) : base(stream)
        {
        }
    }
}

namespace DPFP.Capture
{
    public enum CaptureFeedback
    {
        None,
        Good
    }
}

namespace DPFP.Processing
{
    public enum DataPurpose
    {
        Verification
    }

    public class FeatureExtraction
    {
        public void CreateFeatureSet(Sample Sample, DataPurpose Purpose, ref Capture.CaptureFeedback Feedback, ref FeatureSet Features)
        {
            if (Sample.Bytes.Length > 0)
            {
                Features = new FeatureSet { Bytes = Sample.Bytes };
                Feedback = Capture.CaptureFeedback.Good;
            }
        }
    }
}

namespace DPFP.Verification
{
    public class Verification
    {
        public class Result
        {
            public bool Verified;
        }

        public void Verify(FeatureSet Features, Template Template, ref Result Result)
        {
            Result.Verified = Features.Bytes.Length > 0 && Features.Bytes.SequenceEqual(Template.Bytes);
        }
    }
}
