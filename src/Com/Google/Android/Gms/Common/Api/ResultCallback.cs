/*
 * Callback that receives one result; the constraint guarantees getStatus is available on that
 * result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
