/*
 * Constants mapping eight names to the identifier strings "char01" through "char08", in order.
 */
namespace Assets.Scripts.Project.Enums
{
    public class CharTag
    {
        public const string Yavuz = "char01";
        public const string Erdem = "char02";
        public const string AliHaydar = "char03";
        public const string Mucahit = "char04";
        public const string Fethi = "char05";
        public const string Ates = "char06";
        public const string Feyzullah = "char07";
        public const string Zafer = "char08";
    }
}
