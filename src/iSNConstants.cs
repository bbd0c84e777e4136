/// <summary>
/// Declares enums with explicit integer values; ISN_InterfaceIdiom uses -1 for Undefined, and
/// ISN_SoomlaEvent starts at 1, so its default zero matches no member.
/// </summary>
public enum ISN_ImageSource
{
		Library = 0,
		Album 	= 1,
		Camera	= 2	
}

public enum ISN_InterfaceIdiom
{
		Phone 		= 0,
		Pad 		= 1,
		Undefined   = -1
}

public enum ISN_Bool {
         Yes,
         No
}

public enum ISN_SoomlaEvent
{
	STARTED		= 1,
	FINISHED 	= 2,
	CANCELLED	= 3,
	FAILED  	= 4
}

public enum ISN_SoomlaAction
{
	UPDATE_STATUS  	= 0,
	UPDATE_STORY 	= 1,
	UPLOAD_IMAGE 	= 2,
	GET_CONTACTS 	= 3,
	GET_FEED 		= 4
}
