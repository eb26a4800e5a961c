/*
 * Nine character entries; None is 0 and is therefore the default value.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum CharEnum
	{
		None,
		Yavuz,
		Erdem,
		AliHaydar,
		Mucahit,
		Fethi,
		Ates,
		Feyzullah,
		Zafer
	}
}
