/**
*	IPermissionGrantedListener allows you to get callbacks when your app's permission
*	was granted or denied for different cases.
*/
namespace AppodealAds.Unity.Common
{
	/// <summary>
	/// Both callbacks take an int, not a bool. 0 means granted and 1 means not granted, so treating
	/// a nonzero result as true would invert the meaning.
	/// </summary>
	public interface IPermissionGrantedListener
	{
		/**
		*	Use this callback to get response from your app's permission WRITE_EXTERNAL_STORAGE (allow or deny)
		*
		*	@param		result
	    *       The permission result. If the result is 0 - permission WRITE_EXTERNAL_STORAGE was granted, otherwise
	    *       if the result is 1, permission WRITE_EXTERNAL_STORAGE wasn't granted.
		*/
		void writeExternalStorageResponse(int result);

        /**
        *	Use this callback to get response from your app's permission ACCESS_COARSE_LOCATION (allow or deny)
        *
        *	@param		result
        *       The permission result. If the result is 0 - permission ACCESS_COARSE_LOCATION was granted, otherwise
        *       if the result is 1, permission ACCESS_COARSE_LOCATION wasn't granted.
        */
		void accessCoarseLocationResponse(int result);
	}
}
