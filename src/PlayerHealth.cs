/*
 * Tracks the player's health: each HitThePlayer call subtracts a fixed 25 points, plays the
 * attached AudioSource and, once health is zero or below, raises the static OnPlayerDied event.
 * Awake resets health to maxHealth and stores this object for GetInstance, so GetInstance returns
 * null until some Awake has run.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerHealth : MonoBehaviour
{
	public delegate void GameOverHandler();

	public static event GameOverHandler OnPlayerDied;

	private static PlayerHealth instance;

	[SerializeField]
	private int maxHealth;

	[SerializeField]
	private int currentHealth;

	[SerializeField]
	private AudioSource collisionSound;

	[SerializeField]
	private float collisonForce;

	/// <summary>
	/// Static, so it is shared by every instance; with maxHealth 100, the fourth hit leaves 0 and
	/// counts as death.
	/// </summary>
	private static int DamageReceived = 25;

	public int MaxHealth
	{
		get
		{
			return maxHealth;
		}
		set
		{
			maxHealth = value;
		}
	}

	public int CurrentHealth
	{
		get
		{
			return currentHealth;
		}
		set
		{
			currentHealth = value;
		}
	}

	public AudioSource CollisionSound
	{
		get
		{
			return collisionSound;
		}
		set
		{
			collisionSound = value;
		}
	}

	public float CollisionForce
	{
		get
		{
			return collisonForce;
		}
		set
		{
			collisonForce = value;
		}
	}

	private void Awake()
	{
		SetupAudioSource();
		currentHealth = maxHealth;
		// A later Awake on another PlayerHealth replaces this reference.
		instance = this;
	}

	private void SetupAudioSource()
	{
		collisionSound = GetComponent<AudioSource>();
		collisionSound.playOnAwake = false;
		collisionSound.volume = 0.6f;
	}

	public void HitThePlayer()
	{
		currentHealth -= DamageReceived;
		Debug.Log("Player Health: " + currentHealth);
		PlaySound();
		if (currentHealth <= 0)
		{
			PlayerDied();
		}
	}

	private void SpawnParticles(Vector3 point)
	{
		Debug.Log("Spawn Particle");
	}

	private void PlaySound()
	{
		collisionSound.Play();
	}

	private void PlayerDied()
	{
		Debug.Log("Player Died");
		// Skips the call when nothing has subscribed to the event.
		if (PlayerHealth.OnPlayerDied != null)
		{
			PlayerHealth.OnPlayerDied();
		}
	}

	public void SetMaxHealth(int health)
	{
		maxHealth = health;
	}

	public static PlayerHealth GetInstance()
	{
		return instance;
	}
}
