/*
 * Declares the IxnoVexCallBack signature, taking an error string and a message string.
 */
namespace IxnoVex
{
	public delegate void IxnoVexCallBack(string error, string message);
}
