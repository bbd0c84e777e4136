/*
 * Each Waypoint adds itself on Awake to a node list held by a lazily created WaypointController,
 * which path searches read. distance and cameFrom are scratch values written during a search and
 * kept out of serialization.
 */
using UnityEngine;
using System.Collections.Generic;
using WaypointSystem;

namespace WaypointSystem{
	public class Waypoint : MBehaviour {

		[System.NonSerialized]
		public float distance;
		[System.NonSerialized]
		public Waypoint cameFrom;
		public List<Waypoint> neighbor = new List<Waypoint>();

		void Awake(){
			WaypointController.Nodes.Add( this );
		}
	}

	public class WaypointController{
		static bool init;

		public WaypointController(){}
		static WaypointController _instance = null;
		public static WaypointController instance{ 
			get{ 
				if( !init ){ 
					init = true;
					_instance = new WaypointController();
				}
				return _instance;
			} 
		}
		/// <summary>
		/// After Release, the next access makes a fresh controller with an empty node list.
		/// </summary>
		public static void Release(){ init = false; _instance = null; }

		List<Waypoint> nodes = new List<Waypoint>();
		public static List<Waypoint> Nodes{
			get{ return instance.nodes; }
			set{ instance.nodes = value; }
		}

		public static void ResetAllNodes(){
			for( int i=0; i<Nodes.Count; i++ ){
				Nodes[i].cameFrom = null;
			}
		}

		/// <summary>
		/// Linear search by GameObject name that returns the first match, or null.
		/// </summary>
		public static Waypoint getWaypointByName( string str ){
			for( int i = 0; i<Nodes.Count; i++ ){
				if( str == Nodes[i].name ){
					return Nodes[i];
				}
			}
			return null;
		}
	}
}
