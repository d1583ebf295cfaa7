/*
 * Declares orientation control: read the current DisplayOrientation, lock to portrait or
 * landscape, or unlock again, with unlocking marked as supported from iOS 16.0.
 */
using System.Runtime.Versioning;
using Plugin.Firebase.CloudMessaging;
namespace SharedMauiLibrary.Services.Interfaces
{
    public interface IDeviceOrientationService
    {
        DisplayOrientation CurrentOrientation { get; }
        void LockPortrait();
        void LockLandscape();
        [SupportedOSPlatform("ios16.0")]
        void UnlockOrientation() ;


    }

}
