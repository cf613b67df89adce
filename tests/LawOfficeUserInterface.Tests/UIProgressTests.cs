/*
 * Tests UIProgress.ExecuteTask, which shows the control in a fixed-dialog pop-up and runs the job
 * with the control. With close set, the pop-up ends hidden and disposed. Without it, the pop-up
 * stays open, sized to the control, and FakeProgress advances the bar while messages are pumped.
 */
using System.Diagnostics;
using System.Windows.Forms;
using LawOfficeUICommon.Common;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class UIProgressTests
    {
        [Fact]
        public void ExecuteTaskRunsTheJobInThePopUpAndClosesItWhenAsked()
        {
            var progress = new UIProgress();
            var forms = new System.Collections.Generic.List<Form>();
            // Mono raises Load once more on the disposed control after the close: the job runs once all the same.
            progress.ExecuteTask(p => forms.Add(p.ParentForm), true);
            Assert.Single(forms);
            Assert.NotNull(forms[0]);
            Assert.Equal(FormBorderStyle.FixedDialog, forms[0].FormBorderStyle);
            Assert.False(forms[0].Visible);
            Assert.True(forms[0].IsDisposed);
        }

        [Fact]
        public void WithoutCloseThePopUpStaysAndFakeProgressAdvancesTheBar()
        {
            var progress = new UIProgress();
            progress.ExecuteTask(p => { }, false);
            Form form = progress.ParentForm;
            try
            {
                Assert.True(form.Visible);
                Assert.Equal(progress.Size, form.ClientSize);

                progress.FakeProgress(1);
                Assert.Equal(1, progress.ProgressBarStatus.Value);
                var clock = Stopwatch.StartNew();
                // Pumping messages is what lets the bar advance. The five-second cap makes a
                // stalled bar fail the assert rather than hang the test.
                while (progress.ProgressBarStatus.Value < 5 && clock.ElapsedMilliseconds < 5000)
                    Application.DoEvents();
                Assert.True(progress.ProgressBarStatus.Value >= 5);
            }
            finally { form.Close(); }
        }
    }
}
