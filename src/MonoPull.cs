/*
 * Object pool built from the hierarchy under this object. Each child is a group keyed by its name.
 * The group's first grandchild is a template, and the rest are the pooled objects. Init must run
 * before Pop or Return. Pop hands out the first inactive object, or clones the template through
 * Extend when none is free. Return marks an object inactive and disables it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class MonoPull : MonoBehaviour {
	public static MonoPull Instance;

	private Dictionary<string, List<PullNode>> hash;
	private Dictionary<string, GameObject> aux;

	private class PullNode {
		public GameObject obj;
		public bool active;
	}

	public void Init() {
		Instance = this;
		hash = new Dictionary<string, List<PullNode>>();
		aux = new Dictionary<string, GameObject>();

		for( int i = 0; i < transform.childCount; ++i ) {
			Transform obj_parent = transform.GetChild( i );

			// Dictionary.Add throws if two groups share a name.
			hash.Add( obj_parent.name, new List<PullNode>() );
			// Child 0 serves only as the clone template and never enters the pool list.
			aux.Add( obj_parent.name, obj_parent.GetChild( 0 ).gameObject );

			for (int j = 1; j < obj_parent.childCount; ++j) {
				hash[obj_parent.name].Add( new PullNode() { obj = obj_parent.GetChild(j).gameObject });
			}
		}

		foreach (var item in hash) {
			Debug.Log( item );
		}
	}

	public GameObject Pop( string key ) {
		// An unknown key throws KeyNotFoundException.
		PullNode node = hash[key].Find( x => x.active == false );
		if (node == null) {
			node = Extend( key );
		}

		node.active = true;
		node.obj.SetActive( true );

		return node.obj;
	}

	public void Return( GameObject obj, string key ) {
		PullNode node = hash[key].Find( x => x.obj == obj );
		node.active = false;
		node.obj.SetActive( false );
	}

	public void Return( GameObject obj ) {
		// Searches every group for the object. First throws if no group holds it.
		string key = hash.First( x => x.Value.Find( y => y.obj == obj ) != null ).Key;
		Return( obj, key );
	}

	private PullNode Extend( string key ) {
		GameObject new_obj = Instantiate( aux[ key ] );
		// The clone is placed under the same group parent as the template.
		new_obj.transform.SetParent( aux[ key ].transform.parent );

		PullNode node = new PullNode() { obj = new_obj };
		hash[ key ].Add( node );

		return node;
	}
}
