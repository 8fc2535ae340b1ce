/*
 * Exposes the current player id to native code through a callback marked for AOT use.
 */
using AOT;
using Pitaya;
using Pitaya.Json;

using UnityEngine;

namespace BRIBEVEL.Modules
{
	public class PTAAS
	{
		delegate string GetPlayerIdCallback();

		[RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.AfterSceneLoad)]
		static void InitializeOnLoadMethod ()
		{
			Initialize();
		}

		[MonoPInvokeCallback (typeof(GetPlayerIdCallback))]
		static string GetPlayerId ()
		{
			return PlayerProfile.PlayerId;
		}

		static void Initialize ()
		{
		}
	}
}
