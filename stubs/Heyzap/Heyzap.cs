// Stand-in for the Heyzap ad SDK, with no network: Fetch makes a rewarded ad available at once,
// an interstitial is available once the SDK started, and a fullscreen ad stays on screen until
// the end of the next frame. Ad states are reported to the listeners as the SDK reports them.
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		internal static bool started;

		public static void Start( string publisherId, int flags )
		{
			started = true;
			HZIncentivizedAd.available = false;
			HZBannerAd.Hide();
		}

		public static void HideDebugLogs()
		{
		}

		public static void HideThirdPartyDebugLogs()
		{
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_BOTTOM = "bottom";

		public string Position;
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener( string adState, string adTag );

		static AdDisplayListener listener;

		public static void SetDisplayListener( AdDisplayListener displayListener )
		{
			listener = displayListener;
		}

		public static bool IsAvailable()
		{
			return HeyzapAds.started;
		}

		public static void Show()
		{
			AdScreen.Show( ( state, tag ) => listener?.Invoke( state, tag ), null );
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener( string adState, string adTag );

		internal static bool available;
		static AdDisplayListener listener;

		public static void SetDisplayListener( AdDisplayListener displayListener )
		{
			listener = displayListener;
		}

		public static void Fetch()
		{
			available = true;
			listener?.Invoke( "available", AdScreen.defaultTag );
		}

		public static bool IsAvailable()
		{
			return available;
		}

		// Uses the ad up; the viewer watches it to the end.
		public static void Show()
		{
			if( available )
			{
				available = false;
				AdScreen.Show( ( state, tag ) => listener?.Invoke( state, tag ), "incentivized_result_complete" );
			}
			else
			{
				listener?.Invoke( "failed", AdScreen.defaultTag );
			}
		}
	}

	public static class HZBannerAd
	{
		public delegate void AdDisplayListener( string adState, string adTag );

		static AdDisplayListener listener;

		public static bool isShowing { get; private set; }

		public static void SetDisplayListener( AdDisplayListener displayListener )
		{
			listener = displayListener;
		}

		public static void ShowWithOptions( HZBannerShowOptions options )
		{
			isShowing = true;
			listener?.Invoke( "loaded", AdScreen.defaultTag );
		}

		public static void Hide()
		{
			isShowing = false;
		}
	}

	// A fullscreen ad on screen: "show" at once; its result, then "hide", in the next LateUpdate.
	class AdScreen : MonoBehaviour
	{
		internal const string defaultTag = "default";

		Action<string, string> report;
		string result;

		internal static void Show( Action<string, string> report, string result )
		{
			report( "show", defaultTag );
			AdScreen screen = new GameObject( "Ad" ).AddComponent<AdScreen>();
			screen.report = report;
			screen.result = result;
		}

		void LateUpdate()
		{
			if( result != null )
			{
				report( result, defaultTag );
			}
			report( "hide", defaultTag );
			Destroy( gameObject );
		}
	}
}
