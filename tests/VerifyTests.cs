/*
 * Tests the Verify control's greeting, its string and sample verification, and its IObjectSafety
 * members. The stub matcher verifies a feature set only when its bytes equal the template's, so
 * equal strings give "OK;" and differing ones give "ERR;". Bad input is reported with a
 * differently cased "Err;" prefix, and only that prefix is checked.
 */
using System;
using System.IO;
using Xunit;

namespace cntlDigPerson
{
    public class VerifyTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test case, so no control state carries
        /// between tests.
        /// </summary>
        private Verify control = new Verify();

        [Fact]
        public void GetTextSaysTheControlLoaded()
        {
            Assert.Equal("Hello cntlDigPerson!", control.GetText());
        }

        [Theory]
        [InlineData("QUJD", "QUJD", "OK;")]
        [InlineData("QUJD", "QUJE", "ERR;")]
        public void VerifyStrMatchesFeatureSetAgainstTemplate(string features, string template, string expected)
        {
            Assert.Equal(expected, control.Verify_Str(features, template));
        }

        [Fact]
        public void VerifyStrReportsInputThatIsNotBase64()
        {
            // Text that fails Base64 decoding must come back as a message, not an exception.
            Assert.StartsWith("Err;", control.Verify_Str("not base64!", "QUJD"));
        }

        [Theory]
        [InlineData(new byte[] { 65, 66, 67 }, "OK;")]
        [InlineData(new byte[] { 65, 66, 68 }, "ERR;")]
        public void VerifyFingMatchesAReadersSampleAgainstTemplate(byte[] sample, string expected)
        {
            Assert.Equal(expected, control.Verify_Fing(new DPFP.Sample(new MemoryStream(sample)), "QUJD"));
        }

        [Fact]
        public void VerifyFingReportsASampleWithNoFeatures()
        {
            // An empty stream gives the stub extractor no bytes, so it produces no feature set.
            Assert.StartsWith("Err;", control.Verify_Fing(new DPFP.Sample(new MemoryStream()), "QUJD"));
        }

        [Fact]
        public void ObjectSafetyMarksTheControlSafeForScripting()
        {
            Guid riid = Guid.Empty;
            int supported, enabled;
            Assert.Equal(0, control.GetInterfaceSafetyOptions(ref riid, out supported, out enabled));
            Assert.Equal(3, supported);
            Assert.Equal(3, enabled);
            Assert.Equal(0, control.SetInterfaceSafetyOptions(ref riid, 0, 0));
            Assert.Equal(new Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"), typeof(Verify).GetInterface("IObjectSafety").GUID);
        }
    }
}
