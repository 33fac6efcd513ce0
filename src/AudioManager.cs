/*
 * Plays game sounds from flags that any script can raise without holding a reference. Each public
 * static bool pairs with one AudioEvent field. Once per frame, Update plays the event of each
 * raised flag and then clears that flag, checking them in a fixed order. Every sound goes through
 * the one AudioSource fetched in Awake. Raising the same flag several times in one frame still
 * gives a single play.
 */
using UnityEngine;

public class AudioManager : SingletonAudio<AudioManager>
{
    public AudioEvent swipe;
    public AudioEvent touchEmpy;
    public AudioEvent coinCollection;
    public AudioEvent touchFish;
    public AudioEvent gameOver;
    public AudioEvent pUInvicibility;
    public AudioEvent pULife;
    public AudioEvent PowerupAttack;
    public AudioEvent raccoltaPU;
    public AudioEvent stun;
    public AudioEvent inchiostro;
    public AudioEvent damage;
    public AudioEvent dieFish;
    public AudioEvent dieSwipe;
    public AudioEvent fishBonus2;
    public AudioEvent fishBonus3;

    /// <summary>
    /// Fetched in Awake from this GameObject; every event plays through it.
    /// </summary>
    AudioSource source;

     /// <summary>
     /// Static, so a raised flag stays set until an active manager's Update plays and clears it.
     /// </summary>
     public static bool _swipe;
     public static bool _TouchEmpy;
     public static bool _coinCollection;
     public static bool _TouchFish;
     public static bool _gameOver;
     public static bool _pUInvicibility;
     public static bool _pULife;
     public static bool _PowerupAttack;
     public static bool _raccoltaPU;
     public static bool _stun;
     public static bool _inchiostro;
     public static bool _damage;
     public static bool _dieFish;
     public static bool _dieSwipe;
     public static bool _fishBonus2;


    private void Awake()
    {
        source = GetComponent<AudioSource>();
        // Keeps the manager, and so its source, alive across scene loads.
        DontDestroyOnLoad(this);
    }
    private void Update()
    {
        // The blocks do not depend on each other, so several different sounds can start in the
        // same frame.
        if(_TouchEmpy)
        {
            Audio(touchEmpy);
            _TouchEmpy = false;
        }

        if(_coinCollection)
        {
            Audio(coinCollection);
            _coinCollection = false;
        }

        if(_TouchFish)
        {
            Audio(touchFish);
            _TouchFish = false;
        }

        if(_swipe)
        {
            Audio(swipe);
            _swipe = false;
        }

        if(_gameOver)
        {
            Audio(gameOver);
            _gameOver = false;
        }

        if(_pUInvicibility)
        {
            Audio(pUInvicibility);
            _pUInvicibility = false;    
        }

        if(_pULife)
        {
            Audio(pULife);
            _pULife = false;
        }

        if(_PowerupAttack)
        {
            Audio(PowerupAttack);
            _PowerupAttack = false;
        }

        if(_raccoltaPU)
        {
            Audio(raccoltaPU);
            _raccoltaPU = false;
        }
        if(_stun)
        {
            Audio(stun);
            _stun = false;
        }

        if(_inchiostro)
        {
            Audio(inchiostro);
            _inchiostro = false;
        }
        if(_damage)
        {
            Audio(damage);
            _damage = false;
        }

        if(_dieFish)
        {
            Audio(dieFish);
            _dieFish = false;
        }

        if (_dieSwipe)
        {
            Audio(dieSwipe);
            _dieSwipe = false;
        }

        if(_fishBonus2)
        {
            Audio(fishBonus2);
            _fishBonus2 = false;
        }

    }
    /// <summary>
    /// Public, so a caller with a reference can play an event at once instead of waiting for
    /// Update; a null event throws.
    /// </summary>
    public void Audio(AudioEvent audioEvent)
    {
        audioEvent.Play(source);
    }
}
