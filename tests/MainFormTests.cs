/*
 * Tests the main form's keyboard shortcuts, window caption and startup registry setting by
 * reaching private members through reflection. Each test builds a fresh form and swaps in a mocked
 * engine whose Navigation returns a mocked navigation object, so calls to Go, Reload and Back can
 * be counted. Key presses go straight to ProcessCmdKey, whose return value shows whether the form
 * consumed the key.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;
using Moq;
using Xunit;

namespace IxsaNix.Tests
{
    // Mono's WebBrowser has no page engine here, so a mock engine is put into its private webHost field.
    public class MainFormTests
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly MainForm form = new MainForm();
        private readonly WebBrowser browser;
        private readonly Mock<IWebBrowser> engine = new Mock<IWebBrowser>();
        private readonly Mock<INavigation> navigation = new Mock<INavigation>();

        public MainFormTests()
        {
            // Relies on the browser being the form's first control; adding a control ahead of it
            // would break this cast.
            browser = (WebBrowser)form.Controls[0];
            engine.Setup(e => e.Navigation).Returns(navigation.Object);
            typeof(WebBrowserBase).GetField("webHost", Hidden).SetValue(browser, engine.Object);
        }

        private bool Press(Keys keys)
        {
            // The protected override is called with an empty message, so only the key data drives
            // the outcome.
            return (bool)typeof(MainForm).GetMethod("ProcessCmdKey", Hidden).Invoke(form, new object[] { new Message(), keys });
        }

        [Fact]
        public void StartWritesIe11EmulationForTheExecutable()
        {
            const string path = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            string appName = Path.GetFileName(Application.ExecutablePath);
            // Passing false lets the cleanup succeed whether or not an earlier run left the value,
            // so the later assertion only passes if the method writes it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                key.DeleteValue(appName, false);

            typeof(Program).GetMethod("SetWebBrowserFeatureControl", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
                Assert.Equal(11001, key.GetValue(appName));
        }

        [Fact]
        public void FallbackAndHomeKeysNavigate()
        {
            Assert.True(Press(Keys.F12));
            Assert.True(Press(Keys.Alt | Keys.End));
            // F12 and Alt+End both lead to the same address, hence exactly two calls.
            navigation.Verify(n => n.Go("https://lms.fallback.example/login"), Times.Exactly(2));

            Assert.True(Press(Keys.Alt | Keys.Home));
            navigation.Verify(n => n.Go("https://lms.primary.example/login"), Times.Once());
        }

        [Fact]
        public void F5AndCtrlRReload()
        {
            Assert.True(Press(Keys.F5));
            Assert.True(Press(Keys.Control | Keys.R));
            // Any reload option is accepted, so the test does not pin which one the form uses.
            navigation.Verify(n => n.Reload(It.IsAny<ReloadOption>()), Times.Exactly(2));
        }

        [Fact]
        public void AltLeftGoesBackOnlyWithHistoryAndOtherKeysPass()
        {
            // A loose mock returns false for CanGoBack, so the key is left unhandled.
            Assert.False(Press(Keys.Alt | Keys.Left));
            navigation.Verify(n => n.Back(), Times.Never());

            navigation.Setup(n => n.CanGoBack).Returns(true);
            Assert.True(Press(Keys.Alt | Keys.Left));
            navigation.Verify(n => n.Back(), Times.Once());

            // An unmapped key returns false so normal key handling continues.
            Assert.False(Press(Keys.A));
        }

        [Fact]
        public void CaptionFollowsTitleSkippingEmptyOnes()
        {
            var document = new Mock<IDocument>();
            document.Setup(d => d.Title).Returns("");
            engine.Setup(e => e.Document).Returns(document.Object);
            // Setting the private ready flag makes browser.Document wrap the mocked document
            // rather than return null.
            typeof(WebBrowserBase).GetField("documentReady", Hidden).SetValue(browser, true);
            Assert.NotNull(browser.Document);
            MethodInfo titleChanged = typeof(WebBrowser).GetMethod("OnDocumentTitleChanged", Hidden);

            // An empty title keeps the default caption, while a non-empty title is placed ahead of
            // the shorter suite name.
            titleChanged.Invoke(browser, new object[] { EventArgs.Empty });
            Assert.Equal("TorvoTro Students — Learning Desktop Suite", form.Text);

            document.Setup(d => d.Title).Returns("My courses");
            titleChanged.Invoke(browser, new object[] { EventArgs.Empty });
            Assert.Equal("My courses — TorvoTro Students", form.Text);
        }
    }
}
