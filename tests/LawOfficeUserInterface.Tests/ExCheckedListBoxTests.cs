/*
 * Checks the required and read-only rules of ExCheckedListBox. The required error is read from the
 * list's private errRequired ErrorProvider by reflection. Both IsValid and the form's validation
 * set or clear that error.
 */
using System.Reflection;
using System.Windows.Forms;
using LawOfficeUserInterface.Common;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class ExCheckedListBoxTests
    {
        private static string Erro(ExCheckedListBox list)
        {
            // Reads the field by name, so renaming errRequired breaks these tests. Each read also
            // requires the provider to have an icon.
            var provider = (ErrorProvider)typeof(ExCheckedListBox).GetField("errRequired", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            Assert.NotNull(provider.Icon);
            return provider.GetError(list);
        }

        [Fact]
        public void RequiredListWithNothingCheckedIsInvalidAndShowsTheError()
        {
            using (var form = new Form())
            {
                var list = new ExCheckedListBox { Required = true };
                list.Items.AddRange(new object[] { "Cível", "Trabalhista" });
                form.Controls.Add(list);
                form.Show();

                // With nothing checked, IsValid fails and sets the error. Checking one item clears
                // the error to an empty string.
                Assert.False(list.IsValid());
                Assert.Equal("Preenchimento Obrigatório!", Erro(list));

                list.SetItemChecked(1, true);
                Assert.True(list.IsValid());
                Assert.Equal("", Erro(list));

                list.SetItemChecked(1, false);
                bool validating = false;
                list.Validating += (s, e) => validating = true;
                // The form is shown, so ValidateChildren raises the list's Validating event. That
                // brings the error back once the item is unchecked.
                form.ValidateChildren();
                Assert.True(validating);
                Assert.Equal("Preenchimento Obrigatório!", Erro(list));
            }
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void ReadOnlyListRefusesACheckWhileAccessible(bool accessible, bool checkedAfter)
        {
            // ReadOnly refuses a check only while IsAccessible is true; with IsAccessible false,
            // the check goes through.
            var list = new ExCheckedListBox { ReadOnly = true, IsAccessible = accessible };
            list.Items.AddRange(new object[] { "Cível", "Trabalhista" });

            list.SetItemChecked(0, true);

            Assert.Equal(checkedAfter, list.GetItemChecked(0));
        }
    }
}
