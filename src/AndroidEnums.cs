/// <summary>
/// Enums for Android services: yes/no flags, camera capture, in-app item types, license check
/// results, permissions, plus-button look, push providers, social events, activity results, image
/// formats, dialog answers and months.
/// </summary>
public enum AN_Bool {
	Yes,
	No
}

public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}

public enum AN_InAppType {
	Consumable,
	NonConsumable,
	Subscription
}

public enum AN_LicenseRequestResult {
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}

public enum AN_PermissionState {
	/// <summary>
	/// Values match Android's PackageManager constants: granted is 0 and denied is -1.
	/// </summary>
	PERMISSION_GRANTED = 0,
	PERMISSION_DENIED = -1
}

public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}

public enum AN_PlusBtnSize {
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

public enum AN_PushNotificationService {
	Google,
	OneSignal,
	Parse
}

public enum AN_SoomlaEventType {
	SOOMLA_EVENT_STARTED = 1,
	SOOMLA_EVENT_FINISHED = 2,
	SOOMLA_EVENT_CNACELED = 3,
	SOOMLA_EVENT_FAILED = 4
}

public enum AN_SoomlaSocialProvider {
	FACEBOOK = 1,
	TWITTER = 2,
	GOOGLE = 3,
	INSTAGRAM = 4
}

public enum AdroidActivityResultCodes {
	/// <summary>
	/// These match Android Activity result codes, so RESULT_OK is -1 and RESULT_CANCELED is 0.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AndroidCameraImageFormat {
	JPG,
	PNG
}

public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

/// <summary>
/// Numbering starts at zero, so JANUARY is 0 and DECEMBER is 11, as in java.util.Calendar.
/// </summary>
public enum AndroidMonth {
	JANUARY,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER
}
