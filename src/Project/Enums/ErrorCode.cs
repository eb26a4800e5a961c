/*
 * Nine error codes, ServerDown 0 through ServerAuth 8, in declaration order.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum ErrorCode
	{
		ServerDown,
		NoConnection,
		ServerError,
		PurchaseError,
		DataDifference,
		ResponseParsing,
		UserError,
		UnSuccessful,
		ServerAuth
	}
}
