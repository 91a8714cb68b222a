/*
 * Drives a player's fortress visuals from that player's health, moving it through five damage
 * bands with matching animations and smoke and fire particle effects. Attach subscribes
 * Health_HealthChanged to the chosen player's HealthChanged event, and Detach removes that
 * subscription. The NewGame observer hook also sends the current health through the same handler,
 * so the fortress looks right when a game starts. The handler calls a DamageStateChanged method
 * only when the health's band differs from the stored state, so repeated events inside one band do
 * not restart animations. The Die animation is played by BlowItUp, not by the destroyed state.
 */
using UnityEngine;
using BELRETOR.Utilities;

public class Bastille : MonoBehaviour, IGameObserver {

    /// <summary>
    /// Reads health from Player1 when Player is Player1, and from Player2 otherwise, then runs it
    /// through the threshold handler.
    /// </summary>
    void IGameObserver.NewGame()
    {
        int health = Player == PlayerSlotType.Player1 ? GameBoard.Player1.Health.HealthPoints : GameBoard.Player2.Health.HealthPoints;        
        Health_HealthChanged(ref health);
    }

    void IGameObserver.GameOver()
    {
        
    }

    void IGameObserver.TurnChanged()
    {
        
    }

	public Animator Anim;
	public ParticleSystem[] SmokeParticleSystems;
	public ParticleSystem[] FireParticleSystems;
	public PlayerSlotType Player;
	
    /// <summary>
    /// Band edges, highest first: 375 or more is undamaged, 250 to 374 is smoking, 125 to 249 is
    /// falling apart, 1 to 124 is on fire, and 0 or below is destroyed.
    /// </summary>
    int Threshold1 = 375;
    int Threshold2 = 250;
    int Threshold3 = 125;
	
	DamageState _state;
	enum DamageState
	{
		NoDamage,
		Smoking,
		FallingApart,
		OnFire,
		Destroyed
	}

	Transform _trans;
	// Use this for initialization
	void Start () {
		_state = DamageState.NoDamage;
		_trans = transform;
		DisableParticleSystems(SmokeParticleSystems);
		DisableParticleSystems(FireParticleSystems);
        GameBoard.GameObservers.Register(this);
	}

	void OnDestroy () {
		GameBoard.GameObservers.Unregister(this);
	}

    /// <summary>
    /// Each call adds one more subscription, so calls should be paired with Detach. Nothing happens
    /// if the player or its Health is null.
    /// </summary>
    public void Attach()
    {
        switch (Player)
        {
            case PlayerSlotType.Player1:

                if (GameBoard.Player1 != null && GameBoard.Player1.Health != null)
                {
                    GameBoard.Player1.Health.HealthChanged += Health_HealthChanged;
                }
                break;
            case PlayerSlotType.Player2:

                if (GameBoard.Player2 != null && GameBoard.Player2.Health != null)
                {
                    GameBoard.Player2.Health.HealthChanged += Health_HealthChanged;
                }
                break;
        }
    }

    public void Detach()
    {
        switch (Player)
        {
            case PlayerSlotType.Player1:

                if (GameBoard.Player1 != null && GameBoard.Player1.Health != null)
                {
                    GameBoard.Player1.Health.HealthChanged -= Health_HealthChanged;
                }
                break;
            case PlayerSlotType.Player2:

                if (GameBoard.Player2 != null && GameBoard.Player2.Health != null)
                {
                    GameBoard.Player2.Health.HealthChanged -= Health_HealthChanged;
                }
                break;
        }
    }

    /// <summary>
    /// Example: when health falls from 400 to 300, the first test fails. The second passes, since
    /// 300 &gt;= 250 and 300 &lt; 375, so Smoking runs once. A later event at 280 finds the state
    /// already Smoking and changes nothing. The ref value is only read.
    /// </summary>
    void Health_HealthChanged(ref int newHealthPoints)
    {

        if (newHealthPoints >= Threshold1
            && _state != DamageState.NoDamage)
            DamageStateChanged_NoDamage();

        else if (newHealthPoints >= Threshold2 && newHealthPoints < Threshold1
            && _state != DamageState.Smoking)
            DamageStateChanged_Smoking();

        else if (newHealthPoints >= Threshold3 && newHealthPoints < Threshold2
            && _state != DamageState.FallingApart)
            DamageStateChanged_FallingApart();

        else if (newHealthPoints < Threshold3 && newHealthPoints > 0
            && _state != DamageState.OnFire)
            DamageStateChanged_OnFire();

        else if (newHealthPoints <= 0
            && _state != DamageState.Destroyed)
            DamageStateChanged_Destroyed();
    }

    public void BlowItUp()
    {
        Anim.Play("Die");
    }

	
	public void DamageStateChanged_NoDamage()
	{
        Debug.Log("DamageStateChanged_NoDamage");
		_state = DamageState.NoDamage;
		Anim.Play("Idle");
		DisableParticleSystems(SmokeParticleSystems);
		DisableParticleSystems(FireParticleSystems);
	}
	
	/// <summary>
	/// Clear removes live particles before Stop, so the effects vanish at once instead of fading
	/// out.
	/// </summary>
	void DisableParticleSystems(ParticleSystem[] ParticleSystems)
	{
		for (int i = 0; i < ParticleSystems.Length; i++)
		{
			ParticleSystems[i].Clear();
			ParticleSystems[i].Stop();
		}
	}

	/// <summary>
	/// Skips systems that are already playing, so moving from Smoking to FallingApart keeps the
	/// running smoke going instead of restarting it.
	/// </summary>
	void EnableParticleSystems(ParticleSystem[] ParticleSystems)
	{
		for (int i = 0; i < ParticleSystems.Length; i++)
		{
			if (!ParticleSystems[i].isPlaying) 
			{
				ParticleSystems[i].Clear();
				ParticleSystems[i].Play();
			}
		}
	}
	
	public void DamageStateChanged_Smoking()
	{
		_state = DamageState.Smoking;
		Anim.Play("Idle");
		EnableParticleSystems(SmokeParticleSystems);
		DisableParticleSystems(FireParticleSystems);
	}

	public void DamageStateChanged_FallingApart()
	{
		_state = DamageState.FallingApart;
		Anim.Play("DamagedIdle");
		EnableParticleSystems(SmokeParticleSystems);
		DisableParticleSystems(FireParticleSystems);
	}
	
	public void DamageStateChanged_OnFire()
	{
		_state = DamageState.OnFire;
		Anim.Play("DamagedIdle");
		EnableParticleSystems(SmokeParticleSystems);
		EnableParticleSystems(FireParticleSystems);
	}
	
	/// <summary>
	/// Leaves the current animation as it is; only the particle effects change.
	/// </summary>
	public void DamageStateChanged_Destroyed()
	{
		_state = DamageState.Destroyed;
		EnableParticleSystems(SmokeParticleSystems);
		EnableParticleSystems(FireParticleSystems);
	}
	
	/// <summary>
	/// Editor context-menu helper. It gathers child particle systems, inactive ones included, and
	/// sorts them by name. A name containing both SMOKE and FIRE goes to smoke because that test
	/// runs first. Names with neither word are ignored.
	/// </summary>
	[ContextMenu("Auto Assign")]
	void AutoAssign()
	{
		ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
		System.Collections.Generic.List<ParticleSystem> smokeParticleSystems = new System.Collections.Generic.List<ParticleSystem>();
		System.Collections.Generic.List<ParticleSystem> fireParticleSystems = new System.Collections.Generic.List<ParticleSystem>();
		for (int i = 0; i < particleSystems.Length; i++) {

			if (particleSystems[i].gameObject.name.ToUpper().Contains("SMOKE"))
			{
					smokeParticleSystems.Add(particleSystems[i]);
			}
			else if (particleSystems[i].gameObject.name.ToUpper().Contains("FIRE"))
			{
					fireParticleSystems.Add(particleSystems[i]);
			}
		}

		SmokeParticleSystems = smokeParticleSystems.ToArray();
		FireParticleSystems = fireParticleSystems.ToArray();
	}
	
}
