/*
 * Declares a view model interface that has no members.
 */
namespace renriTix.Interfaces
{
    public interface IViewModel
    {
    }
}
