/*
 * Makes a physics-driven copy of its own GameObject and makes the original skeleton's bones follow
 * it. At Start it clones this object and parents the copy under `parent`, or under the scene root
 * if none is set. It then strips every joint, rigidbody and collider from the original, so only
 * the copy simulates. It pairs each original bone with the copy's same-named bone that has a
 * rigidbody. Every FixedUpdate it moves the copy's root rigidbody to the original's pose and
 * writes each paired shadow bone's local pose back onto its original bone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skeleton utility kinematic shadow. This generates a hierachy of kinematic objects that the skeleton's bones follow.
/// </summary>
public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;
	private Dictionary<Transform, Transform> shadowTable;
	private GameObject shadowRoot;
	public bool hideShadow = true;

	private void Start () {
		// Instantiate also copies this component, so the copy's own instance is destroyed further
		// down so that it does not run there.
		shadowRoot = Instantiate(gameObject) as GameObject;
		if (hideShadow)
			shadowRoot.hideFlags = HideFlags.HideInHierarchy;

		if (parent == null)
			shadowRoot.transform.parent = transform.root == transform ? null : transform.root;
		else
			shadowRoot.transform.parent = parent;

		shadowTable = new Dictionary<Transform, Transform>();

		Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());

		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;
		// The distance from the origin to the transformed local point (1,0,0) is the world length
		// of the X axis, which is the accumulated X scale. For example, a lossy X scale of 0.01
		// gives 0.01. The copy's scale is reset to one, so its joints' connected anchors are
		// multiplied by this value.
		Vector3 scaleRef = transform.TransformPoint(Vector3.right);
		float scale = Vector3.Distance(transform.position, scaleRef);
		shadowRoot.transform.localScale = Vector3.one;

		Joint[] joints = shadowRoot.GetComponentsInChildren<Joint>();
		foreach (Joint j in joints)
			j.connectedAnchor *= scale;

		// These lookups search the original hierarchy, not the copy, so that the original no
		// longer simulates physics.
		Joint[] removeJoints = GetComponentsInChildren<Joint>();
		foreach (Joint j in removeJoints)
			Destroy(j);

		Rigidbody[] removeRigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in removeRigidbodies)
			Destroy(r);

		Collider[] removeColliders = GetComponentsInChildren<Collider>();
		foreach (Collider c in removeColliders)
			Destroy(c);

		SkeletonUtilityBone[] shadowBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		SkeletonUtilityBone[] bones = GetComponentsInChildren<SkeletonUtilityBone>();
		foreach (SkeletonUtilityBone b in bones) {
			// The bone on this object is skipped because the root's pose is handled by the
			// rigidbody moves in FixedUpdate.
			if (b.gameObject == gameObject)
				continue;

			foreach (SkeletonUtilityBone shadowBone in shadowBones) {
				if (shadowBone.GetComponent<Rigidbody>() == null)
					continue;

				// The first shadow bone with a rigidbody and the same boneName is paired. Original
				// bones with no such partner are never updated.
				if (shadowBone.boneName == b.boneName) {
					shadowTable.Add(shadowBone.transform, b.transform);
					break;
				}
			}
		}

		// The copy's bone components are removed so that they do not pose the copy from the
		// skeleton, which would fight the physics.
		foreach (SkeletonUtilityBone s in shadowBones)
			Destroy(s);
	}

	private void FixedUpdate () {
		// The copy's root must carry a Rigidbody, or GetComponent returns null here and these
		// calls throw on every physics step.
		shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
		shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);

		foreach (KeyValuePair<Transform, Transform> shadowTransform in shadowTable) {
			shadowTransform.Value.localPosition = shadowTransform.Key.localPosition;
			shadowTransform.Value.localRotation = shadowTransform.Key.localRotation;
		}
	}

}
