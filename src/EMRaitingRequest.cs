/*
 * Opens the native store-rating prompt only when EasyMobile reports that a request is currently
 * allowed.
 */
using EasyMobile;
using UnityEngine;

public class EMRaitingRequest : MonoBehaviour {

    public EMRaitingRequest() {

    }

    public void RequestRating() {
        if (MobileNativeRatingRequest.CanRequestRating()) {
            MobileNativeRatingRequest.RequestRating();
        }
    }
}
