using Xunit;
namespace LawOfficeUserInterface.Tests
{
    public class SmokeTests
    {
        [Fact] public void Runs() { Assert.Equal("a", "a"); }
    }
}
