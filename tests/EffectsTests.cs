/*
 * Checks three effects in scenes built with the SceneTest helpers. The first is ground contact
 * that spreads over touching bodies and joints, the second is particle lookup by name with
 * emission scaled by strength, and the third is parallax back layers placed, scaled and tinted
 * from the camera.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : SceneTest
{
	[Fact]
	public void GroundedThroughTouchAndLinks()
	{
		Ground ground = null;
		GroundDedector wheel = null, body = null, box = null;
		Host.Build(() => {
			ground = Add<Ground>("Ground");
			wheel = Add<GroundDedector>("Wheel");
			body = Add<GroundDedector>("Body");
			body.gameObject.AddComponent<FixedJoint>().connectedBody = wheel.rigidbody;
			box = Add<GroundDedector>("Box");
		});
		Assert.False(body.CheckForGrounded());
		wheel.gameObject.SendMessage("OnCollisionEnter", new Collision(ground.gameObject, Vector3.zero));
		// The box touches only the body, which reaches the ground only through its joint to the
		// wheel, so all three being grounded shows contact passes along both collisions and
		// joints.
		box.gameObject.SendMessage("OnCollisionEnter", new Collision(body.gameObject, Vector3.zero));
		Assert.True(wheel.CheckForGrounded() && body.CheckForGrounded() && box.CheckForGrounded());
		Host.BreakJoint(body.GetComponent<Joint>(), 1);
		// With the joint broken, body and box lose their only link to the wheel.
		Assert.False(body.CheckForGrounded() || box.CheckForGrounded());
	}

	[Fact]
	public void ParticlesFoundAndScaled()
	{
		ParticleSystem dust = null;
		Host.Build(() => dust = AddParticles("Dust")[0]);
		// The lookup ignores case: "DUST" finds the element on the system named "Dust".
		ParticleElement element = ParticlesManager.Get("DUST");
		Assert.Same(dust.GetComponent<ParticleElement>(), element);
		Assert.Null(ParticlesManager.Get("smoke"));
		// Strength 2 gives 20 particles, lifetime and speed 10 and size 2. That makes 10
		// particles, 5 of lifetime, 5 of speed and 1 of size per unit of strength.
		element.Emit(new Vector3(1, 2, 0), 0, 2);
		Assert.Equal(new Vector3(1, 2, 0), dust.transform.position);
		Assert.Equal(20, dust.EmitCount);
		Assert.Equal(new[] { 10f, 10f, 2f }, new[] { dust.startLifetime, dust.startSpeed, dust.startSize });
		element.Emit(Vector3.zero, 0, 9);
		// clamped to the maximum strength 5
		Assert.Equal(70, dust.EmitCount);
		Assert.Equal(new[] { 25f, 25f, 5f }, new[] { dust.startLifetime, dust.startSpeed, dust.startSize });
	}

	[Fact]
	public void BackLayersFollowCamera()
	{
		Camera camera = null;
		ParallaxBackGenerator back = null;
		Host.Build(() => {
			camera = Add<Camera>("Camera");
			var layer = Add<Parallax>("Layer");
			layer.gameObject.AddComponent<SpriteRenderer>();
			back = Add<ParallaxBackGenerator>("Back", null, "_paralaxElementPrefab", Host.Prefab(layer), "_zone", new Vector2(),
				"_min", 0.5f, "_max", 0.5f, "_count", 2);
			back.transform.position = new Vector3(2, 0, 0);
		});
		Host.Frame();
		camera.transform.position = new Vector3(2, 0, 0);
		camera.orthographicSize = 10;
		Host.Frame();
		Assert.Equal(2, back.transform.childCount);
		Transform layer = back.transform.GetChild(1);
		// strength 0.5: 2 + 0.5 * (2 + (10 / 5 - 1) * (2 + 0.5 * 2 - 2)), z 0.5 * 10
		Assert.Equal(new Vector3(3.5f, 0, 5), layer.position);
		// lerp(4, 0.1, 0.5) * lerp(1, 10 / 5, 0.5)
		Assert.Equal(3.075f, layer.localScale.x, 4);
		Assert.Equal(0.6f, layer.GetComponent<SpriteRenderer>().color.r, 4);
	}
}
