/*
 * Reads an ad's zone, expiry flag and id from a Hashtable; once finalized with a non-empty id, it
 * queues a request that Ads destroy that id.
 */
using System;
using System.Collections;

namespace AdColony
{
	
	public class InterstitialAd
	{
		public string ZoneId;
		public bool Expired;
		public string Id;
		
		public InterstitialAd ( Hashtable values )
		{
			if ( values != null )
			{
				if ( values.ContainsKey( "zone_id" ) ) ZoneId = values["zone_id"] as string;
				if ( values.ContainsKey( "expired" ) ) Expired = Convert.ToBoolean( values["expired"] );
				if ( values.ContainsKey( "id" ) ) Id = values["id"] as string;
			}
		}

		~InterstitialAd ()
		{
			if ( IsValid() )
			{
				// The finalizer runs on the garbage collector's thread, so the destroy call is
				// queued instead of being made here.
				Ads.SharedGameObject.EnqueueAction( () => {
					Ads.DestroyAd( this.Id );
				} );
			}
		}

		bool IsValid ()
		{
			return !string.IsNullOrEmpty( Id );
		}

	}

}
