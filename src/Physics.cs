using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BraleVia
{
	public static class Physics
	{
		/// <summary>
		/// Calculates the Bounds that fit all the renderers.
		/// </summary>
		/// <param name="renderers">A list of renderers to fit inside a Bounds.</param>
		/// <returns>Bounds</returns>
		public static Bounds GetFullBounds(List<Renderer> renderers)
		{
			Bounds combinedBounds;
			// Null or empty input returns a zero-size Bounds at the origin.
			if (renderers != null && renderers.Count > 0)
			{
				combinedBounds = renderers[0].bounds;
				// The first renderer is visited again, which leaves the bounds unchanged.
				foreach (Renderer r in renderers)
				{
					Vector3 max = Vector3.Max(r.bounds.max, combinedBounds.max);
					Vector3 min = Vector3.Min(r.bounds.min, combinedBounds.min);

					combinedBounds = new Bounds((max + min) * .5f, max - min);
				}
				return combinedBounds;

			}

			return new Bounds();
		}

		/// <summary>
		/// Return true if sphere is inside the frustum.
		/// Basically replicates GeometryUtility.TestPlanesAABB(). Source: http://forum.unity3d.com/threads/testing-a-sphere-against-planes.152415/
		/// </summary>
		/// <param name="planes">Planes to check against.</param>
		/// <param name="p">Point of origin.</param>
		/// <param name="radius">Radius of the sphere.</param>
		public static bool SphereInFrustum(Plane[] planes, Vector3 p, float radius)
		{
			float distance;
			bool result = true;
			for (int i = 0; i < planes.Length; i++)
			{
				distance = planes[i].GetDistanceToPoint(p);
				// Planes are taken to face inward, as from GeometryUtility.CalculateFrustumPlanes.
				// A sphere wholly behind any plane is outside.
				if (distance < -radius)
				{
					return false;
				}
				else if (distance < radius)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Return smallest distance of all intersections between a ray and a planes.
		/// </summary>
		/// <param name="planes">An array of all the planes to check the ray against.</param>
		/// <param name="collisionRay">Ray to check against the planes.</param>
		/// <param name="maxCollisionDistance">Max distance to be checked.</param>
		public static float CheckRayFrustrum(Plane[] planes, Ray collisionRay, float maxCollisionDistance, bool checkAllSides)
		{
			float returnDistance = maxCollisionDistance;
			// The indices follow CalculateFrustumPlanes order: 0 left, 1 right, 2 bottom, 3 top.
			Plane leftPlane = planes[0];
			Plane rightPlane = planes[1];
			float distanceLeft = maxCollisionDistance;
			float distanceRight = maxCollisionDistance;
			// Raycast overwrites the out values, so only the intersect flags decide whether a
			// distance counts. With no closer hit, maxCollisionDistance is returned.
			bool intersectLeft = leftPlane.Raycast(collisionRay, out distanceLeft);
			bool intersectRight = rightPlane.Raycast(collisionRay, out distanceRight);

			if (intersectLeft && distanceLeft < returnDistance)
				returnDistance = distanceLeft;
			if (intersectRight && distanceRight < returnDistance)
				returnDistance = distanceRight;

			if (checkAllSides)
			{
				Plane upPlane = planes[3];
				Plane downPlane = planes[2];
				float distanceUp = maxCollisionDistance;
				float distanceDown = maxCollisionDistance;
				bool intersectUp = upPlane.Raycast(collisionRay, out distanceUp);
				bool intersectDown = downPlane.Raycast(collisionRay, out distanceDown);
				if (intersectUp && distanceUp < returnDistance)
					returnDistance = distanceUp;
				if (intersectDown && distanceDown < returnDistance)
					returnDistance = distanceDown;
			}

			return returnDistance;
		}

		/// <summary>
		/// Applies force to a rigidbody to reach the given velocity.
		/// It always reaches the required velocity in a single frame.
		/// </summary>
		/// <param name="rigidbody">Rigidbody to apply force to.</param>
		/// <param name="velocity">Required velocity in m/s.</param>
		/// <param name="force">Multiplier for the returned force 0..1. Use it to decrease or increase by b force depending to reach the velocity.</param>
		/// <param name="mode">Force mode to use.</param>
		public static void ApplyForceToReachVelocity(Rigidbody rigidbody, Vector3 velocity, float force = 1, ForceMode mode = ForceMode.Force)
		{
			// Zero force or a zero target velocity applies nothing.
			if (force == 0 || velocity.magnitude == 0)
				return;

			// Drag is offset by stretching the target with 0.2 * drag of extra speed along its
			// direction.
			velocity = velocity + velocity.normalized * 0.2f * rigidbody.drag;

			// rigidbody.AddForce adds mass*deltaVelocity/deltaTime so we have to reverse it to apply desired force
			force = Mathf.Clamp(force, -rigidbody.mass / Time.fixedDeltaTime, rigidbody.mass / Time.fixedDeltaTime);

			// If we already have some velocity we want to keep it the same => compensate for it.
			if (rigidbody.velocity.magnitude == 0)
			{
				// force is applied as a multiplier after being clamped to plus or minus mass /
				// fixedDeltaTime.
				rigidbody.AddForce(velocity * force, mode);
			}
			else
			{
				// This subtracts the current velocity's projection onto the target direction.
				// Target (10,0,0), current (4,3,0) and zero drag give a push along (6,0,0), and
				// the sideways (0,3,0) is not cancelled.
				Vector3 velocityOffset = velocity.normalized * Vector3.Dot(velocity, rigidbody.velocity) / velocity.magnitude;
				rigidbody.AddForce((velocity - velocityOffset) * force, mode);
			}
		}

		/// <summary>
		/// Applies torque to a rigidbody to reach the given RPS.
		/// It usually takes several frames.
		/// Depends on angular velocity already applied, so it will never decrease angular velocity.
		/// </summary>
		/// <param name="rigidbody">Rigidbody to apply force to.</param>
		/// <param name="rotation">Required rotation.</param>
		/// <param name="rps">Required rotation speed in RPS (aka RPM/60).</param>
		/// <param name="force">Multiplier for the returned force 0..1. Use it to decrease or increase by b force depending to reach the velocity.</param>
		public static void ApplyTorqueToReachRPS(Rigidbody rigidbody, Quaternion rotation, float rps, float force = 1)
		{
			// Calculate required angular velocity from RPS
			float rightAngularSpeed = rps * 2 * Mathf.PI + rigidbody.angularDrag * 20;

			// Get required angular velocity vector
			rotation.ToAngleAxis(out float angle, out Vector3 axis);

			// If for some reason we wanted to rotate by 0 deg or around <0,0,0> axis (makes no sense) then no action is required
			if (force == 0 || angle == 0 || axis == Vector3.zero)
				return;

			// rigidbody.AddTorque adds mass*kg.m^2*deltaAngularVelocity/deltaTime so we have to reverse it to apply desired force
			rigidbody.maxAngularVelocity = Mathf.Max(rigidbody.maxAngularVelocity, rightAngularSpeed);
			// The target speed above is rps in rad/s plus 20 * angularDrag: rps 1 and drag 0.05
			// give 6.283 + 1 = 7.283. maxAngularVelocity is raised first so the physics engine
			// does not cap it.
			force = Mathf.Clamp(force, -rigidbody.mass * 2 * Mathf.PI / Time.fixedDeltaTime, rigidbody.mass * 2 * Mathf.PI / Time.fixedDeltaTime);

			// Current rotation in required axis
			float axisProjectedAngularSpeed = Vector3.Project(rigidbody.angularVelocity, axis).magnitude;

			// After applying that much torque (= ForceMode.Impulse) we will get required RPS provided there were no other forces applied and no collisions
			rigidbody.AddTorque(axis * (rightAngularSpeed - axisProjectedAngularSpeed) * force);
		}

		/// <summary>
		/// Converts quaternion into radians per seconds angular velocity.
		/// </summary>
		/// <param name="rotation">Homogenous <paramref name="Quaternion"/>rotation.</param>
		/// <returns><paramref name="Vector3"/>of Radians per second</returns>
		public static Vector3 QuaternionToAngularVelocity(Quaternion rotation)
		{
			// ToAngleAxis gives degrees, which are turned into radians: 90 degrees about up
			// becomes (0, 1.571, 0).
			rotation.ToAngleAxis(out float angle, out Vector3 axis);
			return axis * angle * Mathf.Deg2Rad;
		}

		/// <summary>
		/// Converts radians per second angular velocity into quaternion.
		/// </summary>
		/// <param name="angularVelocity">Angular velocity in Radians per second.</param>
		/// <returns><paramref name="Quaternion"/> representing the change in rotation with angular Velocity.</returns>
		public static Quaternion AngularVelocityToQuaternion(Vector3 angularVelocity)
		{
			// A zero vector normalizes to zero and gives a 0-degree rotation.
			Vector3 axis = (angularVelocity * Mathf.Rad2Deg).normalized;
			return Quaternion.AngleAxis((angularVelocity * Mathf.Rad2Deg).magnitude, axis);
		}

		/// <summary>
		/// Return all layer index possibles.
		/// </summary>
		/// <returns>String[]</returns>
		public static string[] GetLayersNames()
		{
			// Unnamed layers are dropped, so array positions do not match layer indices.
			return Enumerable.Range(0, 32)
				.Select(index => LayerMask.LayerToName(index))
				.Where(l => !string.IsNullOrEmpty(l)).ToArray();
		}

		/// <summary>
		/// Convert a array of layers names into a bitmask value.
		/// </summary>
		/// <param name="layersNames">Array of layers Index names because Unity is dumb and doesn't store it in the scene file.</param>
		/// <returns>Int</returns>
		public static int GetLayersMaskValue(string[] layersNames)
		{
			if (layersNames.Length == 0)
			{
				// Empty input gives -1, with all 32 bits set, meaning every layer.
				return -1;
			}
			return LayerMask.GetMask(layersNames);
		}

		/// <summary>
		/// Check if a layer exists with the given name.
		/// </summary>
		/// <param name="name">Layer name.</param>
		/// <returns>Boolean</returns>
		public static Boolean GetLayerNameExist(string name) => GetLayersNames().Contains(name);
	}
}
