/*
 * Callback signature taking a GridPercentAndValue grid as its only argument.
 */
namespace LawOfficeUserInterface
{
    public delegate void SomethingChangedDelegate(GridPercentAndValue grid);
}
