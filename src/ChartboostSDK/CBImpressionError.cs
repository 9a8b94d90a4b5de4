/*
 * Lists the impression error codes. NoAdFound is 6 and ImpressionAlreadyVisible is set to 8, so no
 * member has the value 7, and the members after it count on from 8 up to 18.
 */
using UnityEngine;

namespace ChartboostSDK {
public enum CBImpressionError
{
    Internal,
    InternetUnavailable,
    TooManyConnections,
    WrongOrientation,
    FirstSessionInterstitialsDisabled,
    NetworkFailure,
    NoAdFound,
    ImpressionAlreadyVisible = 8,
    NoHostActivity,
    UserCancellation,
    InvalidLocation,
    VideoUnAvailable,
    VideoIdMissing,
    ErrorPlayingVideo,
    InvalidResponse,
    AssetsDownloadFailure,
    ErrorCreatingView,
    ErrorDisplayingView
}
}
