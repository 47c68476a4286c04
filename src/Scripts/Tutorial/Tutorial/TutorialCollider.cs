/*
 * Surrounds a rectangular hole with four box colliders so touches land everywhere except the hole.
 */
using UnityEngine;


/*
**	チュートリアルのコライダー制御
*/
public class TutorialCollider : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetCollider( Rect hole )
	{
		float w;
		float h;

		BoxCollider collider_T = gameObject.AddComponent<BoxCollider>();
		BoxCollider collider_B = gameObject.AddComponent<BoxCollider>();
		BoxCollider collider_L = gameObject.AddComponent<BoxCollider>();
		BoxCollider collider_R = gameObject.AddComponent<BoxCollider>();

		// hx and hy are the hole's left and bottom edges; hx2 is its top edge (y + height/2) and
		// hy2 its right edge (x + width/2).
		float hx = hole.x - hole.width/2.0f;
		float hy = hole.y - hole.height/2.0f;
		float hx2 = hole.y + hole.height/2.0f;
		float hy2 = hole.x + hole.width/2.0f;

		// Colliders fill a 750 by 1334 area centered on the origin: top spans hx2 to 667, bottom
		// -667 to hy, left -375 to hx, right hy2 to 375.
		w = 750.0f;
		h = 667.0f - hx2;

		collider_T.center = new Vector3( (750.0f-w)/2.0f , hx2+h/2.0f );
		collider_T.size = new Vector3( w , h );

		w = 750.0f;
		h = 1334.0f - ( 667.0f - hy );
		
		collider_B.center = new Vector3( (750.0f-w)/2.0f , hy-h/2.0f );
		collider_B.size = new Vector3( w , h );
		
		w = 750.0f - ( 375.0f - hx );
		h = 1334.0f;

		collider_L.center = new Vector3( hx-w/2.0f , (1334.0f-h)/2.0f );
		collider_L.size = new Vector3( w , h );

		w = 375.0f - hy2;
		h = 1334.0f;
		
		collider_R.center = new Vector3( hy2+w/2.0f , (1334.0f-h)/2.0f );
		collider_R.size = new Vector3( w , h );
	}
}
