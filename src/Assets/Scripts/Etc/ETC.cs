/*
 * Provides fixed price tables and small shared helpers. PriceData turns an integer type or class
 * index into a gold/cash or invite-friend/cash pair through switch statements and writes the
 * result into the caller's ref parameters. Some of its methods zero those parameters first and
 * others do not, so an unlisted index either yields zeros or leaves the caller's values untouched.
 * Upgrade prices grow linearly with the current level, and the pet compose price also depends on
 * VC_Function.GetMaxClassOfPets. FrequentFunction holds stateless statics for 2D facing, spawning
 * one-shot audio from a Resources prefab when Setting.OnEffectAudio is on, random values,
 * screen-anchor conversion and an MD5 hex digest.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds only static lookups, so callers use it without an instance; results come back through ref
/// parameters instead of return values.
/// </summary>
public class PriceData : MonoBehaviour {
	public static void GetPriceOfPurchaseWeapon( int Type, ref int Gold, ref int Cash ) {
		// Zeroing first means any Type outside 0–12 returns a price of 0 gold and 0 cash, the same
		// as Type 0.
		Gold = 0;
		Cash = 0;
		switch( Type ) {
			case 0: {
					Gold = 0;
					Cash = 0;
					break;
				}
			case 1: {
					Gold = 13900;
					Cash = 10;
					break;
				}
			case 2: {
					Gold = 44900;
					Cash = 30;
					break;
				}
			case 3: {
					Gold = 99000;
					Cash = 65;
					break;
				}
			case 4: {
					Gold = 199000;
					Cash = 130;
					break;
				}
			case 5: {
					Gold = 349000;
					Cash = 195;
					break;
				}
			case 6: {
					Gold = 349000;
					Cash = 195;
					break;
				}
			case 7: {
					Gold = 599000;
					Cash = 375;
					break;
				}
			case 8: {
					Gold = 599000;
					Cash = 375;
					break;
				}
			case 9: {
					Gold = 719000;
					Cash = 445;
					break;
				}
			case 10: {
					Gold = 719000;
					Cash = 445;
					break;
				}
			case 11: {
					Gold = 1099000;
					Cash = 684;
					break;
				}
			case 12: {
					Gold = 1099000;
					Cash = 684;
					break;
				}
		}
	}

	/// <summary>
	/// Cash is always 0 here, so upgrades cost only gold; e.g. Type 2 at currentLevel 4 gives 9600
	/// + 4*2700 = 20400. A very large level wraps the int sum silently in the default unchecked
	/// context, and an unlisted Type yields 0.
	/// </summary>
	public static void GetPriceOfUpgradeWeapon( int Type, int currentLevel, ref int Gold, ref int Cash ) {
		Gold = 0;
		Cash = 0;
		switch (Type) {
			case 0: {
					Gold = 2800 + currentLevel * 1400;
					break;
				}
			case 1: {
					Gold = 6600 + currentLevel * 1800;
					break;
				}
			case 2: {
					Gold = 9600 + currentLevel * 2700;
					break;
				}
			case 3: {
					Gold = 17000 + currentLevel * 2800;
					break;
				}
			case 4: {
					Gold = 29700 + currentLevel * 3000;
					break;
				}
			case 5: {
					Gold = 39900 + currentLevel * 3200;
					break;
				}
			// Pairs 5/6, 7/8, 9/10 and 11/12 share one formula, matching the shared purchase
			// prices above.
			case 6: {
					Gold = 39900 + currentLevel * 3200;
					break;
				}
			case 7: {
					Gold = 50000 + currentLevel * 3500;
					break;
				}
			case 8: {
					Gold = 50000 + currentLevel * 3500;
					break;
				}
			case 9: {
					Gold = 54500 + currentLevel * 3700;
					break;
				}
			case 10: {
					Gold = 54500 + currentLevel * 3700;
					break;
				}
			case 11: {
					Gold = 64500 + currentLevel * 3900;
					break;
				}
			case 12: {
					Gold = 64500 + currentLevel * 3900;
					break;
				}
		}
	}

	/// <summary>
	/// Unlike the weapon methods, Gold and Cash are not reset, so a Type outside 0–11 leaves
	/// whatever values the caller passed in.
	/// </summary>
	public static void GetPriceOfPurchaseWrist( int Type, ref int Gold, ref int Cash ) {
		switch( Type ) {
			case 0: {
					Gold = 7500;
					Cash = 5;
					break;
				}
			case 1: {
					Gold = 7500;
					Cash = 5;
					break;
				}
			case 2: {
					Gold = 7500;
					Cash = 5;
					break;
				}
			case 3: {
					Gold = 22500;
					Cash = 15;
					break;
				}
			case 4: {
					Gold = 22500;
					Cash = 15;
					break;
				}
			case 5: {
					Gold = 22500;
					Cash = 15;
					break;
				}
			case 6: {
					Gold = 58500;
					Cash = 39;
					break;
				}
			case 7: {
					Gold = 58500;
					Cash = 39;
					break;
				}
			case 8: {
					Gold = 58500;
					Cash = 39;
					break;
				}
			case 9: {
					Gold = 103500;
					Cash = 69;
					break;
				}
			case 10: {
					Gold = 103500;
					Cash = 69;
					break;
				}
			case 11: {
					Gold = 103500;
					Cash = 69;
					break;
				}
		}
	}

	/// <summary>
	/// Types come in groups of three that share a formula, reusing the weapon Type 0–3 formulas;
	/// e.g. Type 4 at level 2 gives 6600 + 2*1800 = 10200. Unlisted types give 0.
	/// </summary>
	public static void GetPriceOfUpgradeWrist( int Type, int currentLevel, ref int Gold, ref int Cash ) {
		Gold = 0;
		Cash = 0;
		switch (Type) {
			case 0: {
					Gold = 2800 + currentLevel * 1400;
					break;
				}
			case 1: {
					Gold = 2800 + currentLevel * 1400;
					break;
				}
			case 2: {
					Gold = 2800 + currentLevel * 1400;
					break;
				}
			case 3: {
					Gold = 6600 + currentLevel * 1800;
					break;
				}
			case 4: {
					Gold = 6600 + currentLevel * 1800;
					break;
				}
			case 5: {
					Gold = 6600 + currentLevel * 1800;
					break;
				}
			case 6: {
					Gold = 9600 + currentLevel * 2700;
					break;
				}
			case 7: {
					Gold = 9600 + currentLevel * 2700;
					break;
				}
			case 8: {
					Gold = 9600 + currentLevel * 2700;
					break;
				}
			case 9: {
					Gold = 17000 + currentLevel * 2800;
					break;
				}
			case 10: {
					Gold = 17000 + currentLevel * 2800;
					break;
				}
			case 11: {
					Gold = 17000 + currentLevel * 2800;
					break;
				}
		}
	}

	/// <summary>
	/// Same table as the wrist purchase; with no reset, an unlisted Type leaves the caller's values
	/// unchanged.
	/// </summary>
	public static void GetPriceOfPurchaseFinger( int Type, ref int Gold, ref int Cash ) {
		switch( Type ) {
			case 0: {
					Gold = 7500;
					Cash = 5;
					break;
				}
			case 1: {
					Gold = 7500;
					Cash = 5;
					break;
				}
			case 2: {
					Gold = 7500;
					Cash = 5;
					break;
				}
			case 3: {
					Gold = 22500;
					Cash = 15;
					break;
				}
			case 4: {
					Gold = 22500;
					Cash = 15;
					break;
				}
			case 5: {
					Gold = 22500;
					Cash = 15;
					break;
				}
			case 6: {
					Gold = 58500;
					Cash = 39;
					break;
				}
			case 7: {
					Gold = 58500;
					Cash = 39;
					break;
				}
			case 8: {
					Gold = 58500;
					Cash = 39;
					break;
				}
			case 9: {
					Gold = 103500;
					Cash = 69;
					break;
				}
			case 10: {
					Gold = 103500;
					Cash = 69;
					break;
				}
			case 11: {
					Gold = 103500;
					Cash = 69;
					break;
				}
		}
	}

	/// <summary>
	/// Same formulas as the wrist upgrade, grouped in threes; e.g. Type 9 at level 1 gives 17000 +
	/// 2800 = 19800.
	/// </summary>
	public static void GetPriceOfUpgradeFinger( int Type, int currentLevel, ref int Gold, ref int Cash ) {
		Gold = 0;
		Cash = 0;
		switch (Type) {
			case 0: {
					Gold = 2800 + currentLevel * 1400;
					break;
				}
			case 1: {
					Gold = 2800 + currentLevel * 1400;
					break;
				}
			case 2: {
					Gold = 2800 + currentLevel * 1400;
					break;
				}
			case 3: {
					Gold = 6600 + currentLevel * 1800;
					break;
				}
			case 4: {
					Gold = 6600 + currentLevel * 1800;
					break;
				}
			case 5: {
					Gold = 6600 + currentLevel * 1800;
					break;
				}
			case 6: {
					Gold = 9600 + currentLevel * 2700;
					break;
				}
			case 7: {
					Gold = 9600 + currentLevel * 2700;
					break;
				}
			case 8: {
					Gold = 9600 + currentLevel * 2700;
					break;
				}
			case 9: {
					Gold = 17000 + currentLevel * 2800;
					break;
				}
			case 10: {
					Gold = 17000 + currentLevel * 2800;
					break;
				}
			case 11: {
					Gold = 17000 + currentLevel * 2800;
					break;
				}
		}
	}

	/// <summary>
	/// The first out value is an invite-friend count rather than gold; Type 0 costs nothing, and
	/// without a reset any Type outside 0–9 keeps the caller's values.
	/// </summary>
	public static void GetPriceOfPurchaseUniform( int Type, ref int InviteFriend, ref int Cash ) {
		switch( Type ) {
			case 0: {
					InviteFriend = 0;
					Cash = 0;
					break;
				}
			case 1: {
					InviteFriend = 30;
					Cash = 39;
					break;
				}
			case 2: {
					InviteFriend = 30;
					Cash = 39;
					break;
				}
			case 3: {
					InviteFriend = 30;
					Cash = 39;
					break;
				}
			case 4: {
					InviteFriend = 90;
					Cash = 89;
					break;
				}
			case 5: {
					InviteFriend = 90;
					Cash = 89;
					break;
				}
			case 6: {
					InviteFriend = 90;
					Cash = 89;
					break;
				}
			case 7: {
					InviteFriend = 150;
					Cash = 149;
					break;
				}
			case 8: {
					InviteFriend = 150;
					Cash = 149;
					break;
				}
			case 9: {
					InviteFriend = 150;
					Cash = 149;
					break;
				}
		}
	}

	/// <summary>
	/// Each step raises the price; a Type outside 0–9 writes nothing back.
	/// </summary>
	public static void GetPriceOfPurchaseAnimal( int Type, ref int Gold, ref int Cash ) {
		switch( Type ) {
			case 0: {
					Gold = 14500;
					Cash = 9;
					break;
				}
			case 1: {
					Gold = 30000;
					Cash = 19;
					break;
				}
			case 2: {
					Gold = 46500;
					Cash = 29;
					break;
				}
			case 3: {
					Gold = 62500;
					Cash = 39;
					break;
				}
			case 4: {
					Gold = 78500;
					Cash = 49;
					break;
				}
			case 5: {
					Gold = 94500;
					Cash = 59;
					break;
				}
			case 6: {
					Gold = 110000;
					Cash = 69;
					break;
				}
			case 7: {
					Gold = 129900;
					Cash = 79;
					break;
				}
			case 8: {
					Gold = 139900;
					Cash = 89;
					break;
				}
			case 9: {
					Gold = 159900;
					Cash = 99;
					break;
				}
		}
	}

	/// <summary>
	/// Like the uniform, this returns an invite-friend count plus cash; Types outside 0–7 leave
	/// both ref values as passed.
	/// </summary>
	public static void GetPriceOfPurchaseBird( int Type, ref int InviteFriend, ref int Cash ) {
		switch( Type ) {
			case 0: {
					InviteFriend = 10;
					Cash = 5;
					break;
				}
			case 1: {
					InviteFriend = 25;
					Cash = 12;
					break;
				}
			case 2: {
					InviteFriend = 100;
					Cash = 49;
					break;
				}
			case 3: {
					InviteFriend = 250;
					Cash = 119;
					break;
				}
			case 4: {
					InviteFriend = 500;
					Cash = 249;
					break;
				}
			case 5: {
					InviteFriend = 1000;
					Cash = 499;
					break;
				}
			case 6: {
					InviteFriend = 1500;
					Cash = 749;
					break;
				}
			case 7: {
					InviteFriend = 2000;
					Cash = 999;
					break;
				}
		}
	}

	/// <summary>
	/// Picks a table by the value GetMaxClassOfPets returns, then looks up the gold for Class. Cash
	/// stays 999999 in every path, and any Class missing from the chosen table keeps the preset
	/// gold of 149900.
	/// </summary>
	public static void SetPriceOfComposePet( int Class, ref int Gold, ref int Cash ) {
		Gold = 149900;
		Cash = 999999;
		// Worked cases: with max 8 and Class 6 the gold is 129900; with max 7 and Class 6 it is
		// 149900; with max 6 and Class 5 it is 99900. The same class can therefore cost different
		// amounts depending on the max.
		switch( VC_Function.GetMaxClassOfPets() ) {
			case 8: {
					switch( Class ) {
						case 0: {
								Gold = 4990;
								break;
							}
						case 1: {
								Gold = 14900;
								break;
							}
						case 2: {
								Gold = 24900;
								break;
							}
						case 3: {
								Gold = 34900;
								break;
							}
						case 4: {
								Gold = 44900;
								break;
							}
						case 5: {
								Gold = 74900;
								break;
							}
						case 6: {
								Gold = 129900;
								break;
							}
						case 7: {
								Gold = 149900;
								break;
							}
					}
					break;
				}
			case 7: {
					switch( Class ) {
						case 0: {
								Gold = 4990;
								break;
							}
						case 1: {
								Gold = 14900;
								break;
							}
						case 2: {
								Gold = 24900;
								break;
							}
						case 3: {
								Gold = 34900;
								break;
							}
						case 4: {
								Gold = 44900;
								break;
							}
						case 5: {
								Gold = 74900;
								break;
							}
						case 6: {
								Gold = 149900;
								break;
							}
					}
					break;
				}
			case 6: {
					switch( Class ) {
						case 0: {
								Gold = 4990;
								break;
							}
						case 1: {
								Gold = 14900;
								break;
							}
						case 2: {
								Gold = 24900;
								break;
							}
						case 3: {
								Gold = 34900;
								break;
							}
						case 4: {
								Gold = 44900;
								break;
							}
						case 5: {
								Gold = 99900;
								break;
							}
					}
					break;
				}
			case 5: {
					switch( Class ) {
						case 0: {
								Gold = 4990;
								break;
							}
						case 1: {
								Gold = 14900;
								break;
							}
						case 2: {
								Gold = 24900;
								break;
							}
						case 3: {
								Gold = 34900;
								break;
							}
						case 4: {
								Gold = 44900;
								break;
							}
					}
					break;
				}
			// Any max other than 5–8 lands here, where only Classes 0–3 are priced and every
			// higher Class gets 149900.
			default: {
					switch( Class ) {
						case 0: {
								Gold = 4990;
								break;
							}
						case 1: {
								Gold = 14900;
								break;
							}
						case 2: {
								Gold = 24900;
								break;
							}
						case 3: {
								Gold = 34900;
								break;
							}
					}
					break;
				}
		}
	}

	/// <summary>
	/// The preset 59900 equals the Class 8 price, so negative classes and classes above 8 also cost
	/// 59900; Cash is 999999 for every class.
	/// </summary>
	public static void SetPriceOfComposeRune( int Class, ref int Gold, ref int Cash ) {
		Gold = 59900;
		Cash = 999999;
		switch (Class) {
			case 0: {
					Gold = 1990;
					break;
				}
			case 1: {
					Gold = 2990;
					break;
				}
			case 2: {
					Gold = 3990;
					break;
				}
			case 3: {
					Gold = 9990;
					break;
				}
			case 4: {
					Gold = 19900;
					break;
				}
			case 5: {
					Gold = 29900;
					break;
				}
			case 6: {
					Gold = 39900;
					break;
				}
			case 7: {
					Gold = 49900;
					break;
				}
			case 8: {
					Gold = 59900;
					break;
				}
		}
	}
}

/// <summary>
/// Stateless static helpers used from many places; none of them keeps state between calls.
/// </summary>
public class FrequentFunction : MonoBehaviour {
	/// <summary>
	/// Rotates Tf about its local z axis so its local up (y) direction points at TargetPos, which
	/// suits objects facing along y in the XY plane.
	/// </summary>
	public static void LookAtTarget( Transform Tf, Vector3 TargetPos ) {
		// Expresses the target in Tf's own space, so the angle below is measured relative to the
		// current facing and the rotation adds to it.
		Vector3 worldDeltaPosition = Tf.InverseTransformPoint( TargetPos );
		// Atan2 with x first measures the angle from the local y axis toward x; e.g. a local
		// offset of (1, 1) gives 45 degrees.
		float angle = Mathf.Atan2( worldDeltaPosition.x, worldDeltaPosition.y ) * Mathf.Rad2Deg;
		// Rotating by the negated angle turns clockwise toward positive x, so in the (1, 1) case a
		// -45 degree turn lines local up with the target.
		Tf.Rotate( 0.0f, 0.0f, -angle );
	}

	/// <summary>
	/// Does nothing when effect audio is off; otherwise each call loads and instantiates a new
	/// OneShot_Audio object, and Init is given the path and volume.
	/// </summary>
	public static void PlayOneShotAudio( string path, float volume ) {
		if( !Setting.OnEffectAudio ) {
			return;
		}
		OneShot_Audio oneshot = Instantiate( Resources.Load( "Prefabs/Etc/OneShot_Audio", typeof( OneShot_Audio ) ) ) as OneShot_Audio;
		// The as cast gives null if the instance is not a OneShot_Audio, and in that case Init is
		// skipped.
		if( oneshot != null ) {
			oneshot.Init( path, volume );
		}
	}

	/// <summary>
	/// Same as the overload above, but Init gets only the path and so uses its own volume.
	/// </summary>
	public static void PlayOneShotAudio( string path ) {
		if( !Setting.OnEffectAudio ) {
			return;
		}
		OneShot_Audio oneshot = Instantiate( Resources.Load( "Prefabs/Etc/OneShot_Audio", typeof( OneShot_Audio ) ) ) as OneShot_Audio;
		if( oneshot != null ) {
			oneshot.Init( path );
		}
	}

	public static void PlayOneShotAudio( AudioClip Clip ) {
		if( !Setting.OnEffectAudio ) {
			return;
		}
		OneShot_Audio oneshot = Instantiate( Resources.Load( "Prefabs/Etc/OneShot_Audio", typeof( OneShot_Audio ) ) ) as OneShot_Audio;
		if( oneshot != null ) {
			oneshot.Init( Clip );
		}
	}

	/// <summary>
	/// Plays the fixed UI click clip by resource path, again only when effect audio is on.
	/// </summary>
	public static void PlayClickBtnAudio() {
		if( !Setting.OnEffectAudio ) {
			return;
		}
		OneShot_Audio oneshot = Instantiate( Resources.Load( "Prefabs/Etc/OneShot_Audio", typeof( OneShot_Audio ) ) ) as OneShot_Audio;
		if( oneshot != null ) {
			oneshot.Init( "Audio/UI/ClickBtn0" );
		}		
	}

	public static Vector2 GetRandomInsideUnitCircle() {
		return UnityEngine.Random.insideUnitCircle;
	}

	/// <summary>
	/// With float arguments Unity's Range includes both ends, so To can be returned.
	/// </summary>
	public static float GetRandomValue( float From, float To ) {
		return UnityEngine.Random.Range( From, To );
	}

	/// <summary>
	/// With int arguments Unity's Range excludes To; e.g. (0, 3) returns 0, 1 or 2, and (5, 5)
	/// returns 5.
	/// </summary>
	public static int GetRandomValue( int From, int To ) {
		return UnityEngine.Random.Range( From, To );
	}

	/// <summary>
	/// Returns true with probability of about rate; because the draw includes 0 and 1 and the test
	/// is &lt;=, a rate of 1 or more always succeeds and a rate of 0 can still succeed on an exact
	/// 0 draw.
	/// </summary>
	public static bool RandomZeroToOne( float rate ) {
		float ranValue = UnityEngine.Random.Range( 0.0f, 1.0f );
		if( ranValue <= rate ) {
			return true;
		} 
		return false;
	}

	/// <summary>
	/// Turns a 0–1 anchor into a pixel offset from the screen centre, e.g. (1, 1) on 1920x1080
	/// gives (960, 540) and (0.5, 0.5) gives (0, 0); z passes through unchanged.
	/// </summary>
	public static Vector3 GetAnchorPosition( Vector3 Anchor ) {
		Vector3 position;
		position.x = (Anchor.x - 0.5f)*Screen.width;
		position.y = (Anchor.y - 0.5f)*Screen.height;
		position.z = Anchor.z;
		return position;
	}

	/// <summary>
	/// Returns a 32-character uppercase hex digest; the ASCII encoding turns each non-ASCII
	/// character into '?' before hashing, so such inputs can collide.
	/// </summary>
	public static string Md5Sum( string input ) {
		var md5Hasher = System.Security.Cryptography.MD5.Create();
	
	    // Convert the input string to a byte array and compute the hash.
	    var data = System.Text.Encoding.ASCII.GetBytes( input );

	    // MD5 always produces 16 bytes, so the loop below runs 16 times.
	    byte[] Hash = md5Hasher.ComputeHash(data);
	
	    // Create a new Stringbuilder to collect the bytes
	    // and create a string.
	    System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
	
	    // Loop through each byte of the hashed data 
	    // and format each one as a hexadecimal string.
	
	    for (int i = 0; i < Hash.Length; i++)
	    {
	        // X2 writes each byte as two uppercase hex digits with a leading zero, which keeps the
	        // output length fixed.
	        sBuilder.Append(Hash[i].ToString("X2"));
	    }
	
	    // Return the hexadecimal string.
	    return sBuilder.ToString();
	}
}
