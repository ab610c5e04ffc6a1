using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace  Com.Google.Android.Gms.Common.Api {
/**
  * Defines a callback to be executed when an asynchronous request completes.
  */
public interface ResultCallback<R> where R:Result {
    /// <summary>
    /// Runs once when the asynchronous request finishes; the Result constraint guarantees getStatus
    /// on the argument.
    /// </summary>
    void onResult(R arg_Result_1);
}
}
