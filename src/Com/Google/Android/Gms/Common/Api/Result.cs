using UnityEngine;

namespace  Com.Google.Android.Gms.Common.Api {
/**
  * Defines an Android Result type, or one that behaves like an Android Result.
  */
  public interface Result {
    /**
      * Gets the Status from this Result.
      * @return the status returned by this call
      */
    Com.Google.Android.Gms.Common.Api.Status getStatus();
}
}
