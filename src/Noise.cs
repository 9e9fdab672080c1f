/*
 * Produces a smooth random signal of about -1 to 1 by moving a random point diagonally through
 * Perlin noise each frame.
 */
using UnityEngine;

class Noise
{
	Vector2 seed;
	float speed;

	public Noise(float speed)
	{
		this.seed = new Vector2(Random.value, Random.value);
		this.speed = speed;
	}

	public float Update()
	{
		seed += Speed * Time.deltaTime;
		return Mathf.PerlinNoise(seed.x, seed.y) * 2f - 1f;
	}
	Vector2 Speed { get { return Vector2.one * speed; } }
}
