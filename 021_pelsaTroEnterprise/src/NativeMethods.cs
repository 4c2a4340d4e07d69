/*
 * Declares the P/Invoke entry points into seccommutil.dll for a client role and a server role,
 * plus the delegate types through which the native side calls back into managed code. Native
 * objects are passed around as int handles in the obj parameter. Received data reaches managed
 * code only through the registered callbacks.
 */
using System;
using System.Runtime.InteropServices;

namespace pelsaTro.Enterprise
{
	internal class NativeMethods
	{
		#region Helper Callers for Client Code

		[DllImport("seccommutil.dll", EntryPoint = "_ClientConnect@24")]
		internal static extern int dll_ClientConnect(int obj, string szHostname, string szRegKey,
                                             string szUser, string szPassword, string szDomain);
		[DllImport("seccommutil.dll", EntryPoint = "_ClientClose@4")]
		internal static extern int dll_ClientClose(int obj);

		[DllImport("seccommutil.dll", EntryPoint = "_CreateSeccommClient@0")]
		internal static extern int dll_CreateSeccommClient();

		[DllImport("seccommutil.dll", EntryPoint = "_DeleteSeccommClient@4")]
		internal static extern int dll_DeleteSeccommClient(int obj);

		[DllImport("seccommutil.dll", EntryPoint = "_SendToServer@8")]
		internal static extern int dll_SendToServer(int obj, byte[] msg);

		/// <summary>
		/// The delegate given here must stay referenced from managed code for as long as native
		/// code may call it, or the garbage collector can free it.
		/// </summary>
		[DllImport("seccommutil.dll", EntryPoint = "_SetClientErrorCallback@8")]
		internal static extern int dll_SetClientErrorCallback(int obj, CB_Error cbfunc);

		[DllImport("seccommutil.dll", EntryPoint = "_SetClientRecvCallback@8")]
		internal static extern int dll_SetClientRecvCallback(int obj, CB_RecvUTF8 cbfunc);

		[DllImport("seccommutil.dll", EntryPoint = "_SetTimeout@8")]
		internal static extern int dll_SetTimeout(int obj, int timeout);

		#endregion

		#region Helper Callers for Server Code

		[DllImport("seccommutil.dll", EntryPoint = "_SendToClient@12")]
		internal static extern int dll_SendToClient(int obj, int id, byte[] msg);

		[DllImport("seccommutil.dll", EntryPoint = "_CreateSeccommServer@0")]
		internal static extern int dll_CreateServer();

		[DllImport("seccommutil.dll", EntryPoint = "_DeleteSeccommServer@4")]
		internal static extern int dll_DeleteServer(int obj);

		[DllImport("seccommutil.dll", EntryPoint = "_StartServer@8")]
		internal static extern int dll_StartServer(int obj, string RegKey);

		#region Set Callbacks for Server

		[DllImport("seccommutil.dll", EntryPoint = "_SetServerAcceptCallback@8")]
		internal static extern int dll_SetAcceptCallback(int obj, CB_ServerAccept cbfunc);

		[DllImport("seccommutil.dll", EntryPoint = "_SetServerErrorCallback@8")]
		internal static extern int dll_SetErrorCallback(int obj, CB_ServerError cbfunc);

		[DllImport("seccommutil.dll", EntryPoint = "_SetServerRecvCallback@8")]
		internal static extern int dll_SetRecvCallback(int obj, CB_ServerRecvUTF8 cbfunc);

		#endregion

		#endregion

		/// <summary>
		/// The private constructor keeps this class from being instantiated; it only holds static
		/// declarations.
		/// </summary>
		private NativeMethods()
		{
		}

		// Native Callbacks
		internal delegate int CB_Error();
		/// <summary>
		/// The message arrives as a raw pointer, so the handler must read the text from it itself.
		/// </summary>
		internal delegate int CB_RecvUTF8(IntPtr msg);
		internal delegate int CB_ServerAccept(int id);
		internal delegate int CB_ServerError(int id);
		internal delegate int CB_ServerRecvUTF8(int id, IntPtr msgptr);
	}
}
