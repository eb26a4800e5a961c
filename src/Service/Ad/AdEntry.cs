using Assets.Scripts.Service.Ad.Interfaces;

namespace Assets.Scripts.Service.Ad
{
    /// <summary>
    /// One adapter serving one zone; a zone may have several entries, tried in order.
    /// </summary>
    public class AdEntry
    {
        public IAdAdapter Adapter { get; set; }
        public string Zone { get; set; }
    }
}
