/*
 * Save events, valued 0 to 3: DataReady, Saved, Cleared and Merge.
 */
namespace Assets.Scripts.Service.Save
{
    public enum SaveEvent
    {
        DataReady,
        Saved,
        Cleared,
        Merge
    }
}
