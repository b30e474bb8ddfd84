/*
 * Adds to Rigidbody2D an explosion push that points from the given position toward the body and
 * fades linearly to zero at the radius.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
	public static void AddExplosionForce (this Rigidbody2D rb, float explosionForce, Vector2 explosionPosition, float explosionRadius, float upwardsModifier = 0.0F, ForceMode2D mode = ForceMode2D.Force)
	{
		Vector2 explosionDir = rb.position - explosionPosition;
		float explosionDistance = explosionDir.magnitude;
		if (upwardsModifier == 0)
			explosionDir /= explosionDistance;
		else
		{
			// With an upwards modifier, the direction is tilted up before being normalized, so the
			// push has more lift.
			explosionDir.y += upwardsModifier;
			explosionDir.Normalize();
		}

		// Lerp clamps its fraction, so at distance 2.5 with radius 5 half the force applies, and
		// beyond the radius none applies.
		rb.AddForce(Mathf.Lerp(0, explosionForce,  (1 - explosionDistance / explosionRadius)) * explosionDir, mode);
	}
}
