/*
 * Moves an object along a graph of waypoints. Start sets the nearest node as the current one,
 * SetPath builds a route to a target with GetPath, and Update walks toward each node on the route
 * in turn while turning to face its heading. At the end it turns to match the destination's
 * rotation before reporting arrival.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WaypointSystem{
	public class WaypointAgent : MBehaviour {
		
		public Waypoint currentWaypoint;
		public Waypoint destinationWaypoint;
		Waypoint nextWaypoint;
		Waypoint[] path;
		int pathIdx;
		bool arrived;

		public float speed = 2f;
		public float rotationSpeed = 3.8f;
		public float stoppingDistance = 0.2f;

		public bool IsMoving{ get { return !arrived; } }
		void Start(){
			if( currentWaypoint == null ){
				float shortest = 0;
				float dist = 0;
				for( int i = 0; i<WaypointController.Nodes.Count; i++ ){
					// Squared distance is enough for comparing, and the null test takes the first
					// node as the initial best; with no nodes, currentWaypoint stays null.
					if( (dist=(transform.position - WaypointController.Nodes[i].transform.position).sqrMagnitude) < shortest || currentWaypoint == null ){
						currentWaypoint = WaypointController.Nodes[i];
						shortest = dist;
					}
				}
			}
			arrived = true;
		}

		void Update(){
			if( arrived || speed <= 0 ){
				return;
			}
			Vector3 dir = nextWaypoint.transform.position - transform.position;
			float dist = dir.magnitude;
			// Within stoppingDistance, the node counts as reached and the next node on the path
			// becomes the target in the same frame.
			if( dist <= stoppingDistance ){
				currentWaypoint = nextWaypoint;
				if( pathIdx >= path.Length ){
					// At the end of the path, the agent turns in place until it is within 1 degree
					// of the destination's rotation.
					if( Quaternion.Angle( transform.rotation, destinationWaypoint.transform.rotation ) > 1 ){
						transform.rotation = Quaternion.Lerp( transform.rotation, destinationWaypoint.transform.rotation, Time.deltaTime * rotationSpeed );
					} else {
						arrived = true;
					}
					return;
				}
				nextWaypoint = path[pathIdx]; pathIdx++;
				dir = nextWaypoint.transform.position - transform.position;
				dist = dir.magnitude;
			}
			// Steps at most the remaining distance, so it never passes the node; for example,
			// speed 2 over 0.1 s moves 0.2 units.
			transform.position += dir.normalized * Mathf.Min( speed * Time.deltaTime, dist );
			if( dist > 0 ){
				transform.rotation = Quaternion.Lerp( transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * rotationSpeed );
			}
		}

		public void SetPath( string target ){
			SetPath( WaypointController.getWaypointByName(target) );
		}

		public void SetPath( Waypoint target ){
			Waypoint[] newPath = GetPath( target );
			// An unreachable target leaves the current path and state unchanged.
			if( newPath == null ){
				return;
			}
			path = newPath;
			pathIdx = 0;
			// path[0] is the node last reached; if the agent is already heading to path[1], this
			// skips going back to path[0].
			if( !arrived && path.Length > 1 && path[1] == nextWaypoint ){
				pathIdx = 1;
			}
			arrived = false;
			destinationWaypoint = target;
			nextWaypoint = path[pathIdx];
		}

		Waypoint[] GetPath( Waypoint target ){
			// When the target is the node last reached, a one-node path sends the agent to its
			// exact position.
			if( target == currentWaypoint ){
				return new Waypoint[]{ target };
			}
			float d = 0;
			Waypoint currNode = currentWaypoint;
			WaypointController.ResetAllNodes();
			currentWaypoint.distance = 0;
			currentWaypoint.cameFrom = null;

			List<Waypoint> unvisited = new List<Waypoint>();
			List<Waypoint> visited = new List<Waypoint>();
			while( true ){
				for( int i=0; i < currNode.neighbor.Count; i++ ){
					if( currNode.neighbor[i] != null ){
						// cameFrom is null for nodes not reached yet. The start node is also null,
						// so a link back to it can overwrite it. The walk back below clears that link.
						if( currNode.neighbor[i].cameFrom == null ){
							currNode.neighbor[i].cameFrom = currNode;
							currNode.neighbor[i].distance = currNode.distance + ( currNode.neighbor[i].transform.position - currNode.transform.position ).magnitude;
						} else {
							if( ( d = currNode.distance + ( currNode.neighbor[i].transform.position - currNode.transform.position ).magnitude ) < currNode.neighbor[i].distance ){
								currNode.neighbor[i].cameFrom = currNode;
								currNode.neighbor[i].distance = d;
							}
						}
						if( !unvisited.Contains( currNode.neighbor[i] ) && !visited.Contains( currNode.neighbor[i] ) ){
							unvisited.Add( currNode.neighbor[i] );
						}
					}
				}
				// The search stops once any expanded node links to the target; nodes are expanded
				// in the order found, so the route is built from the links found before that
				// point.
				if( target.cameFrom != null ){
					break;
				}
				visited.Add(currNode);
				unvisited.Remove(currNode);
				currNode = null;
				if( unvisited.Count > 0 ){
					currNode = unvisited[0];
				} else {
					if( target.cameFrom == null ){
						return null;
					} else {
						break;
					}
				}
			}

			List<Waypoint> ret = new List<Waypoint>();
			ret.Add( target );
			currentWaypoint.cameFrom = null;
			while( target.cameFrom != null ){
				ret.Add( target.cameFrom );
				target = target.cameFrom;
			}
			// The walk runs from target to start, so reversing puts the start first.
			ret.Reverse();

			return ret.ToArray();
		}
	}
}
