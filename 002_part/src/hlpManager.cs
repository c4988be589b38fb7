/*
 * Stateless static helpers grouped in nested classes. They instantiate manager prefabs from
 * Resources and run their Init, format milliseconds, parse "key=value;" text into dictionaries,
 * read members by reflection, and do vector, bounds, rotation, collision and image-scale math.
 * Others convert between RGB and HSV, map ranges linearly, convert speed units, group digits and
 * snap to a grid. Only a few members call each other: the bounds overloads copy their input into a
 * Bounds array for calcBounds, the HSV overload unpacks into the float version, and one-argument
 * delimiter passes "." to the two-argument one.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using System.Reflection;


public class hlpManager  {

	
	
	public hlpManager() {
	}

	public static class gObject {
		/// <summary>
		/// Loads the prefab at "managers/" plus the type's ToString, which is the
		/// namespace-qualified name. It instantiates the prefab, names the clone after the type and
		/// calls Init on its T component directly, as the Singleton&lt;T&gt; constraint allows.
		/// Returns null when no prefab exists at that path.
		/// </summary>
		public static GameObject initializeManager<T>()	where T : Singleton<T> {

			GameObject pObject = Resources.Load( "managers/" + typeof( T ).ToString() ) as GameObject;
			

			if( pObject != null ) {
				GameObject  manager = Object.Instantiate( pObject ) as GameObject;
				manager.name		= typeof( T ).ToString();
				manager.GetComponent<T>().Init();
				
					return manager;
			}
		else {
				return null;
			}
		}
		
		/// <summary>
		/// Same loading and naming as the generic version, for a type known only at run time. A
		/// public method named Init is looked up by reflection and invoked with no arguments; if
		/// there is none, the clone is returned without it.
		/// </summary>
		public static GameObject initializeManager( System.Type T ) {

			GameObject pObject = Resources.Load( "managers/" + T.ToString() ) as GameObject;
			
			if( pObject != null ) {
				GameObject  manager = Object.Instantiate( pObject ) as GameObject;
				manager.name		= T.ToString();

				object component = manager.GetComponent(T);
				
				// find and execute init() function
				System.Reflection.MethodInfo theMethod = component.GetType().GetMethod("Init");
				if( theMethod != null ) {
					theMethod.Invoke( component, null );
				}
				

				return manager;
			}
			else {
				return null;
			}

		}
		
		
		/// <summary>
		/// Identical to initializeManager(Type) except that it returns the component itself rather
		/// than its GameObject.
		/// </summary>
		public static object initializeManagerAndGetScript( System.Type T ) {

			GameObject pObject = Resources.Load( "managers/" + T.ToString() ) as GameObject;
			
			if( pObject != null ) {
				GameObject  manager		= Object.Instantiate( pObject ) as GameObject;
				manager.name			= T.ToString();

				object childComponent	= manager.GetComponent(T);
				
				// find and execute init() function
				System.Reflection.MethodInfo theMethod = childComponent.GetType().GetMethod("Init");
				if( theMethod != null ) {
					theMethod.Invoke( childComponent, null );
				}
			

				return childComponent;
			}
			else {
				return null;
			}
			
		}
		
		
		
		
		
	}	


	

	
	public static class time {




		/// <summary>
		/// Integer division drops the millisecond remainder, and seconds are always two digits:
		/// 65000 gives "1:05" and 999 gives "0:00".
		/// </summary>
		public static string convertMsToFormatedTime( int time ) {
			int seconds = ( time / 1000 ) % 60 ;
			int minutes = (time / 1000 ) / 60;
			int hours;
			
			string strSeconds;
			

			if( seconds < 10) {
				strSeconds = "0" + seconds.ToString();
			} else {
				strSeconds = seconds.ToString();
			}

			// Hours appear from 60 minutes on, so exactly 60 minutes prints "1:0:00". With
			// hours, minutes are not padded: 3725000 gives "1:2:05".
			if( minutes >= 60) {	
				hours	= minutes / 60;
				minutes	= minutes % 60;

				return hours + ":" + minutes + ":" + strSeconds;
			}
			else {				
				return minutes + ":" + strSeconds;

			}

		}

	}
	
	public static class comparison {
		/// <summary>
		/// Linear scan with case-sensitive string equality that returns at the first match.
		/// </summary>
		public static bool isStringInStringArray( string pattern, string[] source ) {

			foreach ( string val in source ) {
				if( pattern == val ) {
					return true;
				}
			}
		
			return false;
		}
	}

    public static class list
    {
        /// <summary>
        /// Compares the runtime type exactly, so only a plain Hashtable or a Dictionary&lt;string,
        /// object&gt; is searched. Any other collection, or a missing key, yields null, which
        /// callers cannot tell apart from a stored null value.
        /// </summary>
        public static object getValueFromKeyPairValueList(object collection, string key)
        {
            if (collection.GetType() == typeof(Hashtable))
            {
                Hashtable collectionHash = collection as Hashtable;
                if (collectionHash != null && collectionHash.ContainsKey(key))
                {
                    return collectionHash[key];
                }
            }
            else if (collection.GetType() == typeof(Dictionary<string, object>))
            {
                Dictionary<string, object> collectionDict = collection as Dictionary<string, object>;
                if (collectionDict != null && collectionDict.ContainsKey(key))
                {
                    return collectionDict[key];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the value under "data" only when it is an ArrayList; a missing key, a null
        /// value, a non-Hashtable input or a value of another type all give null.
        /// </summary>
        public static ArrayList getArrayListFromHashtableEntry(object obj)
        {
            Hashtable hash = obj as Hashtable;
            if (hash != null && hash.ContainsKey("data") && hash["data"] != null)
            {
                return hash["data"] as ArrayList;
            }

            return null;
        }

        /// <summary>
        /// Splits on ';' and then each piece on '='; keys are trimmed but values are kept as they
        /// are, so "a = 1;b=2" gives a → " 1" and b → "2". Every piece needs an '=', so a trailing
        /// ';' leaves an empty piece whose keyValue[1] throws. A repeated key makes Add throw, and
        /// text after a second '=' is dropped.
        /// </summary>
        public static Dictionary<string, string> createDictionaryFromTextAsset(TextAsset tAsset)
        {

            if (tAsset == null)
            {
                Debug.LogError("Dictionary creation failed! Text Asset is empty.");
                return null;
            }

            Dictionary<string, string> localDict = new Dictionary<string, string>();
            string[] textLines = tAsset.text.Split(';');

            if (textLines.Length == 0)
            {
                string[] keyValue = tAsset.text.Split('=');
                localDict.Add(keyValue[0].Trim(), keyValue[1]);

                return localDict;

            }

            foreach (var item in textLines)
            {
                string[] keyValue = item.Split('=');
                localDict.Add(keyValue[0].Trim(), keyValue[1]);
            }

            return localDict;

        }

        /// <summary>
        /// Same parsing as createDictionaryFromTextAsset applied to a string; null or empty input
        /// logs an error and returns null.
        /// </summary>
        public static Dictionary<string, string> createDictionaryFromString(string tAsset)
        {

            if (StringExtension.isNullOrEmpty(tAsset))
            {
                Debug.LogError("Dictionary creation failed! String is empty.");
                return null;
            }

            Dictionary<string, string> localDict = new Dictionary<string, string>();
            string[] textLines = tAsset.Split(';');

            if (textLines.Length == 0)
            {
                string[] keyValue = tAsset.Split('=');
                localDict.Add(keyValue[0].Trim(), keyValue[1]);

                return localDict;

            }

            foreach (var item in textLines)
            {
                string[] keyValue = item.Split('=');
                localDict.Add(keyValue[0].Trim(), keyValue[1]);
            }

            return localDict;

        }

        /// <summary>
        /// Parses like createDictionaryFromTextAsset but stores each value with the zero-based
        /// position of its piece: "x=a;y=b" gives x → (0, "a") and y → (1, "b"). The same '=' and
        /// duplicate-key rules apply.
        /// </summary>
        public static Dictionary<string, CustomDataType.IntString> createIndexedDictionaryFromTextAsset(TextAsset tAsset)
        {

            if (tAsset == null)
            {
                Debug.LogError("Dictionary creation failed! Text Asset is empty.");
                return null;
            }

            Dictionary<string, CustomDataType.IntString> localDict = new Dictionary<string, CustomDataType.IntString>();
            string[] textLines = tAsset.text.Split(';');

            int dictCounter = 0;
            foreach (var item in textLines)
            {
                string[] keyValue = item.Split('=');
                CustomDataType.IntString intStringVal = new CustomDataType.IntString();
                intStringVal.intValue = dictCounter;
                intStringVal.strValue = keyValue[1];

                localDict.Add(keyValue[0].Trim(), intStringVal);

                dictCounter++;
            }

            return localDict;

        }

        /// <summary>
        /// Copies keys in the dictionary's enumeration order; an empty dictionary gives an empty
        /// array.
        /// </summary>
        public static string[] createStringArrayFromDictionaryKeys(Dictionary<string, string> dict)
        {
            string[] sArray = new string[dict.Count];

            int dictCounter = 0;
            foreach (var item in dict.Keys)
            {
                sArray[dictCounter] = item;

                dictCounter++;
            }

            return sArray;
        }

        /// <summary>
        /// Array order follows enumeration, not the stored intValue.
        /// </summary>
        public static string[] createStringArrayFromDictionaryKeys(Dictionary<string, CustomDataType.IntString> dict)
        {
            string[] sArray = new string[dict.Count];

            int dictCounter = 0;
            foreach (var item in dict.Keys)
            {
                sArray[dictCounter] = item;

                dictCounter++;
            }

            return sArray;
        }

        /// <summary>
        /// Inverts the dictionary into value → position in enumeration order; two entries with the
        /// same value make Add throw.
        /// </summary>
        public static Dictionary<string, int> createIndexDictionaryFromDictionary(Dictionary<string, string> dict)
        {
            Dictionary<string, int> newDict = new Dictionary<string, int>();

            int dictCounter = 0;
            foreach (var item in dict.Values)
            {
                newDict.Add(item, dictCounter);

                dictCounter++;
            }

            return newDict;
        }

        public static List<object> genericListToObjectList<T>(List<T> gList)
        {
            List<object> newList = new List<object>();

            for (int i = 0; i < gList.Count; i++)
            {
                newList.Add(gList[i]);
            }

            return newList;
        }
    }

	public static class serialization {

		/// <summary>
		/// A string value is returned itself and anything else through ToString; a null value gives
		/// the fixed message below, not null or an empty string.
		/// </summary>
		public static string fieldInfoToString( FieldInfo fi, object source ) {

			object val = fi.GetValue(source);

			if( val != null ) {
				if( val.GetType() == typeof(string) ) {
					return val as string;
				}
				else {
					return val.ToString();
				}
			}					
			
		
			return "hlpManager.fieldInfoToString: no parser found";
		}

		public static string propertyInfoToString( PropertyInfo pi, object source ) {
		
		
			object val = pi.GetValue(source, null);
			
			if( val != null ) {
				if( val.GetType() == typeof(string) ) {
					return val as string;
				}
				else {
					return val.ToString();
				}
			}					
			
			
			return "hlpManager.propertyInfoToString: no parser found";
		}

		/// <summary>
		/// Takes the first public field in the order reflection returns them; a type without public
		/// fields logs an error and returns an empty string.
		/// </summary>
		public static string getFirstFieldAsString( object obj ) {
		
			System.Type t = obj.GetType();
			
			FieldInfo[] fInfo	= t.GetFields();
			
			if( fInfo.Length > 0 ) {
				return fieldInfoToString( fInfo[0], obj );
			}
			else {
				Debug.LogError( "No field found!");
				return string.Empty;
			}
			
		
		
		}
		
		
		/// <summary>
		/// Finds only a non-public static field with that name; sourceObject supplies its type. A
		/// name matching no such field leaves fi null, so GetValue throws.
		/// </summary>
		public static object getValueByReflection(object sourceObject, string sourceVariable)
		{
			Debug.Log("OBJECT: " + sourceObject);
			System.Type t			= sourceObject.GetType();
			Debug.Log("T: " + t );
			FieldInfo fi			= t.GetField(sourceVariable, (BindingFlags.Static | BindingFlags.NonPublic ));
			Debug.Log("fi: " + fi );

			return fi.GetValue(sourceObject);
		}

	}
	
	public static class vector {

		/// <summary>
		/// Returns segmentCount evenly spaced points from startVec to endVec, both included: end
		/// (10,0,0) from the origin with count 3 gives a step of 10/2 = 5 and points 0, 5, 10. A
		/// count of 1 keeps the step at 0 and returns just startVec; a count of 0 returns an empty
		/// array.
		/// </summary>
		public static Vector3[]	startEndVectorToSegmentedPositionArray( Vector3 startVec, Vector3 endVec, int segmentCount ) {
			
			Vector3 vecLength	= endVec - startVec;			

			float	scalar		= vecLength.magnitude;
			float	scalarStep	= 0;
			
			if( segmentCount != 1 ) {
				scalarStep = scalar / ( segmentCount -1 );	
			}
			
			
			vecLength = vecLength.normalized;
			
			Vector3 [] posArray = new Vector3[segmentCount];
			for( int i=0;i<segmentCount; ++i ) {
				posArray[i] = startVec + ( vecLength * scalarStep * i );
			}
			
			
			return posArray;
		}	
		
		
		
		public static Vector3 getCenterPoint( Vector3 vecA, Vector3 vecB ) {
			Vector3 midPoint = vecA + vecB;

			return midPoint / 2;
		}
		
		/// <summary>
		/// Arithmetic mean of the points; the array must not be empty to give a usable point.
		/// </summary>
		public static Vector3 getCenterPoint( Vector3[] vectors ) {

			Vector3 accumVec = Vector3.zero;
			foreach( Vector3 newVec in vectors ) {
				accumVec += newVec;
			}
			
			return accumVec / vectors.Length;
		}
		
		/// <summary>
		/// Squared distances keep the ordering without square roots. Because the test is strict, a
		/// tie keeps the earlier index, and an empty array returns -1.
		/// </summary>
		public static int getIndexOfNearestPoint( Vector3 originPoint, Vector3[] vectorArray ) {

			int index			= 0;
			int indexResult		= -1;
			
			float currDistance	= float.PositiveInfinity;
			
			foreach( Vector3 point in vectorArray ) {
				float nDistance =( point - originPoint ).sqrMagnitude; 
				if( nDistance < currDistance ) {
					currDistance	= nDistance;
					indexResult		= index;
				}
				index++;
			}

			return indexResult;
		
		}
		
		/// <summary>
		/// Dividing by the screen size gives about 0–1 across the visible screen, beyond that off
		/// screen. Depth is discarded, so points behind the camera are not marked.
		/// </summary>
		public static Vector3 getWorldToScreen(Vector3 worldPos, Camera cam) {

			Vector3 screenPos = cam.WorldToScreenPoint(worldPos);
			screenPos.x = screenPos.x / Screen.width;
			screenPos.y = screenPos.y / Screen.height;
			screenPos.z = 0;
				
			return screenPos;
		
		}
		
		
	
		
	}

	public static class bounds {
		/// <summary>
		/// Tracks per-axis minima of each min and maxima of each max, starting from the sentinels
		/// ±999999.
		/// </summary>
		public static Bounds cEncapsulateBoundsFromArray(List<Bounds> bounds) {

			float minX = 999999f;
			float minY = 999999f;
			float minZ = 999999f;

			float maxX = -999999f;
			float maxY = -999999f;
			float maxZ = -999999f;

			foreach( Bounds bound in bounds ) {
				if( bound.min.x < minX ) {
					minX = bound.min.x;
				}
				if( bound.min.y < minY ) {
					minY = bound.min.y;
				}
				if( bound.min.z < minZ ) {
					minZ = bound.min.z;
				}
				if( bound.max.x > maxX ) {
					maxX = bound.max.x;
				}
				if( bound.max.y > maxY ) {
					maxY = bound.max.y;
				}
				if( bound.max.z > maxZ ) {
					maxZ = bound.max.z;
				}
			}
			
			Vector3 minVec = new Vector3( minX, minY, minZ );
			Vector3 maxVec = new Vector3( maxX, maxY, maxZ );

			Bounds retb = new Bounds();
		
			retb.SetMinMax(minVec, maxVec);

			return retb;


		}


        /// <summary>
        /// Merges each object's world-space renderer bounds through calcBounds; every object needs
        /// a renderer.
        /// </summary>
        public static Bounds encapsulateBoundsFromArray(List<GameObject> bounds)
        {
            Bounds[] bndsArray = new Bounds[bounds.Count];
            for (int i = 0; i < bounds.Count; i++)
            {
                bndsArray[i] = bounds[i].renderer.bounds;
            }

            return calcBounds(bndsArray);
        }

        public static Bounds encapsulateBoundsFromArray(List<Bounds> bounds)
        {

            Bounds[] bndsArray = new Bounds[bounds.Count];
            for (int i = 0; i < bounds.Count; i++)
            {
                bndsArray[i] = bounds[i];
            }

            return calcBounds(bndsArray);
        }

        public static Bounds encapsulateBoundsFromArray(GameObject[] bounds)
        {
            Bounds[] bndsArray = new Bounds[bounds.Length];
            for (int i = 0; i < bounds.Length; i++)
            {
                bndsArray[i] = bounds[i].renderer.bounds;
            }

            return calcBounds(bndsArray);
        }

        public static Bounds encapsulateBoundsFromArray(Renderer[] bounds)
        {
            Bounds[] bndsArray = new Bounds[bounds.Length];
            for (int i = 0; i < bounds.Length; i++)
            {
                bndsArray[i] = bounds[i].bounds;
            }

            return calcBounds(bndsArray);
        }

        public static Bounds encapsulateBoundsFromArray(Bounds[] bounds)
        {
            return calcBounds(bounds);
        }

        /// <summary>
        /// Starts from the first box and grows it with every box's corners, giving the smallest
        /// axis-aligned box holding all inputs. The array must hold at least one element, since
        /// input[0] is read unconditionally.
        /// </summary>
        private static Bounds calcBounds(Bounds[] input)
        {

            Bounds retB = input[0];

            foreach (Bounds b in input)
            {
                retB.Encapsulate(b.min);
                retB.Encapsulate(b.max);
            }

            return retB;

        }

    }

	public static class rotation {
		
		/// <summary>
		/// Turns lookDirection toward the target by the fraction deltaTime * rotSpeed and returns
		/// the matching rotation. The caller's direction vector is a value parameter and is not
		/// updated.
		/// </summary>
		public static Quaternion sphericalRotation( Vector3 lookDirection, Vector3 targetLookDirection, float rotSpeed, Vector3 upVector ) {
			lookDirection	= Vector3.Slerp(lookDirection, targetLookDirection, Time.deltaTime * rotSpeed );
			
			return Quaternion.LookRotation(lookDirection, upVector );
		}

	}

	public static class collision {
		public static bool sphereCollision( Vector3 pointA, Vector3 pointB, float radiusA, float radiusB ) {
		
			float dist		= ( pointA - pointB ).sqrMagnitude;
			float radiusAsq	= radiusA * radiusA;
			float radiusBsq	= radiusB * radiusB;

			// Compares the squared distance with (rA+rB)² = rA²+rB²+2rArB. Example: radii 1 and 1
			// at distance 1.9 give 3.61 <= 4, so true.
			if( dist <= ( radiusAsq + radiusBsq + 2 * radiusA * radiusB ) ) {
				return true;
			}
		
			return false;
		}
	}

	
	public static class image {
		
		/// <summary>
		/// A zero in y or x marks the side to derive from the texture's aspect ratio; the other
		/// side and z are kept. A 200x100 texture gives (4, 2, 1) from either (4, 0, 1) or (0, 2,
		/// 1). If both are zero the y branch runs; if neither is, scale comes back unchanged.
		/// </summary>
		public static Vector3 setImageSize( Vector3 scale, Texture2D tex ) {
			
			Vector3 retScale = new Vector3();
			
			if( scale.y == 0 ) {
				
				retScale.x = scale.x;
				retScale.z = scale.z;
				
				float texWHRatio = (float)tex.width / (float)tex.height;
				retScale.y = scale.x / texWHRatio;
				
				return retScale;
				
			}
			else if( scale.x == 0 ) {
				retScale.y = scale.y;
				retScale.z = scale.z;
				
				float texWHRatio = (float)tex.height / (float)tex.width;
				retScale.x = scale.y / texWHRatio;
				
				return retScale;
				
			}
			else {
				return scale;
			}
			
		}

	}

	public static class color {

		
		/// <summary>
		/// Hue comes out in degrees 0–360, saturation and value in 0–1. Example (1, 0.5, 0): max 1,
		/// min 0, delta 1, and red is the max, so hue = 0.5 * 60 = 30, s = 1, v = 1. Black, with
		/// max 0, returns the all-zero struct early.
		/// </summary>
		public static CustomDataType.HSV ColorToHSV( Color color ) {
			CustomDataType.HSV returnStruct = new CustomDataType.HSV( 0.0f, 0.0f, 0.0f );

			Debug.Log( color );
			float min = Mathf.Min( new float[] { color.r, color.g, color.b });
	        float max = Mathf.Max( new float[] { color.r, color.g, color.b });
	      
	        float delta, saturation, hue;
			
	        float value = max;
	        delta = max - min;
	
	        if ( max != 0.0f )
	            saturation = delta / max;
	       else
	       {
	            saturation = 0.0f;
	            hue = -1.0f;
	
	            return returnStruct;
	        }
	
	        // For greys delta is 0, so these divisions give 0/0 = NaN, which the check below turns
	        // into hue 0.
	        if ( color.r == max )
	            hue = ( color.g - color.b ) / delta;
	        else if ( color.g == max )
	            hue = 2.0f + ( color.b - color.r ) / delta;
	        else
	            hue = 4.0f + ( color.r - color.g ) / delta;
	
	        hue *= 60.0f;
	
	        if ( hue < 0.0f )
	            hue += 360.0f;

			// PATCH FOR NaN Bug
			if( float.IsNaN( hue ) ) {
				hue = 0.0f;
			}
	
			returnStruct.h = hue;
			returnStruct.s = saturation;
			returnStruct.v = value;
	
	        return returnStruct;
	    }
	
		public static Color	HSVToColor( CustomDataType.HSV hsv ) {
			return HSVToColor( hsv.h, hsv.s, hsv.v );
		}

	    /// <summary>
	    /// Splits h in degrees into 60-degree sectors; i picks the sector and f the position inside
	    /// it. For h 30, s 1, v 1: h becomes 0.5, i = 0, f = 0.5, p = 0 and t = 0.5, so case 0
	    /// gives (1, 0.5, 0). Sector 5 and any h at or above 360 or below 0 fall into default.
	    /// </summary>
	    public static Color HSVToColor( float h, float s, float v )
	    {
	        Color outputColor = new Color( 1.0f, 1.0f, 1.0f );
	
	        if ( s == 0.0f )
	        {
	            // Grey-scale values
	            outputColor.r  = v;
	            outputColor.g = v;
	            outputColor.b = v;

	            return outputColor;
	        }
	
	        h /= 60.0f;
	
	        int i = (int)Mathf.Floor( h );
	        float f = h - i;

			float p = v * ( 1.0f - s );
			float q = v * ( 1.0f - s * f );
			float t = v * ( 1.0f - s * ( 1.0f - f ) );

			switch( i ) {
				case 0:
					outputColor.r = v;
					outputColor.g = t;
					outputColor.b = p;
					break;
	
				case 1:
					outputColor.r = q;
					outputColor.g = v;
					outputColor.b = p;
					break;
	
				case 2:
					outputColor.r = p;
					outputColor.g = v;
					outputColor.b = t;
					break;
	
				case 3:
					outputColor.r = p;
					outputColor.g = q;
					outputColor.b = v;
					break;
	
				case 4:
					outputColor.r = t;
					outputColor.g = p;
					outputColor.b = v;
					break;
	
				default:
					outputColor.r = v;
					outputColor.g = p;
					outputColor.b = q;
					break;
	        }
	
	        return outputColor;
	    }
	}
	

	public static class valueMapper {
		/// <summary>
		/// Maps 5 from 0–10 onto 100–200 as 0.5 * 100 + 100 = 150. Values outside the source range
		/// extrapolate, and equal sourceA and sourceB divide by zero.
		/// </summary>
		public static float rangeMapper( float val, float sourceA, float sourceB, float targetA, float targetB ) {
			return ( ( ( val - sourceA ) / ( sourceB - sourceA ) ) * ( targetB - targetA ) ) + targetA;
		}
	}
	
	public static class dimension {
		/// <summary>
		/// One mile per hour is exactly 0.44704 meters per second; the reverse conversion divides
		/// by the same factor.
		/// </summary>
		public static float convertMilesPerHourToMetersPerSecond( float val ) {
			return val * 0.44704f;	
		}
		
		public static float convertMetersPerSecondToMilesPerHour( float val ) {
			return val * (1 / 0.44704f);	
		}

	}

    public static class nummeric
    {
        public static string delimiter(string input)
        {
            return delimiter(input, ".");
        }

        /// <summary>
        /// Walks from the end, prepending one character at a time and the separator after every
        /// third, except after the leading character: "1234567" gives "1.234.567". Inputs under
        /// four characters come back unchanged, and null or empty gives the text "NULL". Any
        /// characters are grouped, not only digits.
        /// </summary>
        public static string delimiter(string input, string insert)
        {
            int counter = 0;
            string outputString = string.Empty;

            if (StringExtension.notNullOrEmpty(input))
            {
                if (input.Length >= 4)
                {
                    for (int i = 1; i <= input.Length; i++)
                    {
                        counter++;
                        outputString = input.Substring(input.Length - i, 1) + outputString;

                        if (counter == 3 && i != input.Length)
                        {
                            counter = 0;
                            outputString = insert + outputString;

                        }
                    }

                    return outputString;
                }
                else
                {
                    return input;
                }
            }
            else
            {
                return "NULL";
            }

            

        }
    }

	public static class snapping {
		/// <summary>
		/// Rounds each axis to the nearest grid multiple, ties going up: with width 5, x 7 leaves
		/// remainder 2 &lt; 2.5 and snaps to 5, while x 8 leaves 3 and snaps to 10.
		/// </summary>
		public static Vector2 snapToNearestGridPoint( Vector2 pointerPos, float gridWidth, float gridHeight ) {
				
			if( pointerPos.x % gridWidth < gridWidth * 0.5f ) {
				pointerPos.x = pointerPos.x - ( pointerPos.x % gridWidth );
			}
			else {
				pointerPos.x = pointerPos.x + ( gridWidth  - ( pointerPos.x % gridWidth ) );
			}
			
			if( pointerPos.y % gridHeight < gridHeight * 0.5f ) {
				pointerPos.y = pointerPos.y - ( pointerPos.y % gridHeight );
			}
			else {
				pointerPos.y = pointerPos.y + ( gridHeight - ( pointerPos.y % gridHeight ) );
			}

			return pointerPos;
		}


	}

		
	
}
