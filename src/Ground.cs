/*
 * Emits dust particles where a rigidbody hits this collider hard enough. While a replay is
 * recording, it also stores the same emission as a "ShowDust" event keyed by this object's
 * hierarchy path. ShowDust plays such an event back by parsing its parameter string.
 */
using ReplaySystem;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Ground : MonoBehaviour
{
    private string _path;

    [SerializeField]
    private string _particleName = "dust";
    [SerializeField]
    private float _minForceToParticle = 26;




    private void Start()
    {
        _path = ReplayManager.GetGameObjectPath(transform);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Adds the relative velocity magnitude to the other body's own speed and truncates the
        // sum. For example, 20 + 10 gives 30, which passes the default threshold of 26.
        int impactSpeed = (int)(collision.relativeVelocity.magnitude + collision.rigidbody.velocity.magnitude);
        ParticleElement particle = ParticlesManager.Get(_particleName);
        if (particle == null || impactSpeed < _minForceToParticle)
            return;

        // For example, speed 30 and mass 2 give 30 * (1 + 1.5) / 200 = 0.375.
        float particlesCount = impactSpeed * (1 + collision.rigidbody.mass * 0.75f) / 200;

        if (collision.gameObject.GetComponent<Bomb>())
        {
            particlesCount *= 0.1f;
        }

        // The format is the count followed by "_x;y;z" for each contact, and at most three
        // contacts are emitted and recorded.
        string parameters = particlesCount.ToString();

        for (int i = 0; i < collision.contacts.Length && i < 3; i++)
        {
            particle.Emit(collision.contacts[i].point, 0, particlesCount);
            parameters += "_" + collision.contacts[i].point.x + ";" + collision.contacts[i].point.y + ";" + collision.contacts[i].point.z;
        }

        if (Game.Instanse != null && Game.Instanse.ReplayManager.IsRecording)
            Game.Instanse.ReplayManager.AddEvent(_path, "ShowDust", parameters);
    }

    public void ShowDust(string parameters)
    {
        ParticleElement particle = ParticlesManager.Get(_particleName);
        if (particle == null)
            return;

        string[] configs = parameters.Split('_');
        // The first part is the particle count, and each later part holds one contact point.
        float particlesCount = float.Parse(configs[0]);

        for (int i = 1; i < configs.Length; i++)
        {
            string[] coordinates = configs[i].Split(';');
            Vector3 position = new Vector3(float.Parse(coordinates[0]), float.Parse(coordinates[1]), float.Parse(coordinates[2]));
            particle.Emit(position, 0, particlesCount);
        }
    }
}
