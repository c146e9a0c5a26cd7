/*
 * Save choice: don't save, save to the same target, or save to a new one.
 */
namespace renriTix.Tools
{
    public enum SavingOptions
    {
        DoNotSave,
        SaveOnSame,
        SaveOnNew
    }
}
