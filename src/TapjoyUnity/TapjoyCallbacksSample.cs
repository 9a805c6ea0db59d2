using UnityEngine;
using TapjoyUnity.Internal;
using System.Diagnostics.CodeAnalysis;

namespace TapjoyUnity
{
	/// <summary>
	/// Override Tapjoy callback implementation
	/// </summary>
	/// <example>
	/// Add this file to your project, and make sure it defines the namespace and class the same as is used here.
	/// </example>
	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		/// <summary>
		/// The callback to return the Fyber User ID.
		/// </summary>
		/// <returns>Fyber user id in string format</returns>
		public override string GetFyberUserId()
		{
			// Always returns a non-null empty string; this class supplies no Fyber user id of its
			// own.
			return string.Empty;
		}
	}
}
