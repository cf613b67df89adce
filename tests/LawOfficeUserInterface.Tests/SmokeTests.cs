using System.Windows.Forms;
using Xunit;
namespace LawOfficeUserInterface.Tests
{
    public class SmokeTests
    {
        [Fact] public void Runs()
        {
            using (var closer = new ModalCloser())
            {
                MessageBox.Show("hello");
                Assert.Equal(new[] { "hello" }, closer.Texts);
            }
        }
    }
}
