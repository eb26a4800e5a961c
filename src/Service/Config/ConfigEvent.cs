/*
 * Single config event, DataReady, valued 0.
 */
namespace Assets.Scripts.Service.Config
{
    public enum ConfigEvent
    {
        DataReady
    }
}
