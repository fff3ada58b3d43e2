/*
 * Exposes fingerprint verification to COM clients through a Windows Forms user control. Callers
 * pass a Base64 template plus either a Base64 feature set or a DPFP sample, and get back a status
 * string. Both verification methods decode their inputs into DPFP objects, run a new Verification
 * and map the outcome to "OK;", "ERR;" or "Err;" followed by an exception message. The control
 * also answers IObjectSafety queries from a COM host.
 */
using System;
using System.Windows.Forms;
using DPFP;
using DPFP.Capture;
using DPFP.Processing;
using DPFP.Verification;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace cntlDigPerson
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients see only the members of IVerify, named here as the
    /// default interface, rather than a generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("cntlDigPerson.Verify")]
    [Guid("49D08618-3A3D-4AD1-A374-95413553505E")]
    [ComDefaultInterface(typeof(IVerify))]
    public class Verify : UserControl, IVerify, IObjectSafety
    {
        /// <summary>
        /// Bit flags; GetInterfaceSafetyOptions combines two of them with OR.
        /// </summary>
        public enum ObjectSafetyOptions
        {
            INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001, 
            INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002,
            INTERFACE_USES_DISPEX = 0x00000004,
            INTERFACE_USES_SECURITY_MANAGER = 0x00000008
  
        };

        public Verify()
        {
            InitializeComponent();
        }

        public string GetText()
        {
            return "Hello cntlDigPerson!";
        }
        /// <summary>
        /// enroll_finger must be a Base64-serialized FeatureSet and compareTo a Base64-serialized
        /// Template. A clean non-match keeps "ERR;". Bad Base64 or unreadable data throws, and the
        /// exception comes back as "Err;" plus its message, so the capitalization separates the two
        /// cases.
        /// </summary>
        public string Verify_Str(string enroll_finger, string compareTo)
        {
            string Return = "ERR;";
            try
            {
                Verification verificator = new Verification();
                byte[] serializedSample = Convert.FromBase64String(enroll_finger);
                System.IO.Stream sampleStream = new System.IO.MemoryStream(serializedSample);
                var sample = new DPFP.FeatureSet(sampleStream);
                byte[] serializedTemplate = Convert.FromBase64String(compareTo);
                System.IO.Stream tepmlateStream = new System.IO.MemoryStream(serializedTemplate);
                Template template = new Template(tepmlateStream);
                // Verify fills this result by ref, and only its Verified flag is read.
                Verification.Result result = new Verification.Result();
                verificator.Verify(sample, template, ref result);
                if (result.Verified)
                {
                    Return = "OK;";
                }
            }
            catch (System.Exception e)
            {
                Return = "Err;" + e.Message;
            }

            
            return Return;
        }


        /// <summary>
        /// Same template decoding and return strings as Verify_Str, but the features come from a
        /// captured sample through ExtractFeatures with the Verification purpose.
        /// </summary>
        public string Verify_Fing(DPFP.Sample sample, string compareTo)
        {
            string Return = "ERR;";
            try
            {
                Verification verificator = new Verification();
                var sampleFeature = ExtractFeatures(sample, DPFP.Processing.DataPurpose.Verification);
                byte[] serializedTemplate = Convert.FromBase64String(compareTo);
                System.IO.Stream tepmlateStream = new System.IO.MemoryStream(serializedTemplate);
                Template template = new Template(tepmlateStream);
                Verification.Result result = new Verification.Result();
                verificator.Verify(sampleFeature, template, ref result);
                if (result.Verified)
                {
                    Return = "OK;";
                }
            }
            catch (System.Exception e)
            {
                Return = "Err;" + e.Message;
            }


            return Return;
        }

        /// <summary>
        /// The extractor fills both features and feedback by ref. Features are returned only when
        /// feedback is Good, and any other feedback yields null.
        /// </summary>
        protected DPFP.FeatureSet ExtractFeatures(DPFP.Sample Sample, DPFP.Processing.DataPurpose Purpose)
        {
            DPFP.Processing.FeatureExtraction Extractor = new DPFP.Processing.FeatureExtraction();
            DPFP.Capture.CaptureFeedback feedback = DPFP.Capture.CaptureFeedback.None;
            DPFP.FeatureSet features = new DPFP.FeatureSet();
            Extractor.CreateFeatureSet(Sample, Purpose, ref feedback, ref features);
            if (feedback == DPFP.Capture.CaptureFeedback.Good)
                return features;
            else
                return null;
        }

        /// <summary>
        /// Gives the same answer for every riid: 0x1 | 0x2 = 3 as both supported and enabled
        /// options, with return value 0 (S_OK).
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        { 
            ObjectSafetyOptions opts = ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_CALLER | ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_DATA;
            pdwSupportedOptions = (int) opts;
            pdwEnabledOptions = (int) opts;
            return 0;
        }

        /// <summary>
        /// Returns 0 for any mask without storing it, so later GetInterfaceSafetyOptions calls
        /// report the same flags.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        { 
            return 0;
        }
        
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The container is released only on an explicit dispose, and this happens before the base
        /// class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }


    }

    /// <summary>
    /// A dual interface can be called both through its vtable and late-bound through IDispatch.
    /// </summary>
    [ComVisible(true)]
    [Guid("C4550226-5240-4382-997C-1BCB782D04D7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    interface IVerify
    {
        string GetText();
        string Verify_Str(string enroll_finger, string compareTo);
        string Verify_Fing(DPFP.Sample sample, string compareTo);

    }

    /// <summary>
    /// ComImport with this IID binds to the standard COM IObjectSafety interface, which derives
    /// directly from IUnknown.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    interface IObjectSafety
    {
        /// <summary>
        /// PreserveSig returns the int as a raw HRESULT instead of turning failures into
        /// exceptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
    }
 

}
