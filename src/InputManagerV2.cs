using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputManagerV2 : MonoBehaviour
{
    [Header("Raycast Settings")]
    [Tooltip("L'input funziona solo sui collider nei layer selezionati")]
    [SerializeField] private LayerMask actionMask;
    [Tooltip("Altezza a cui viene fissata la posizione del mouse (asse y) poiché potrebbe variare in base a dove avviene il tocco")]
    [SerializeField] private float workHeight = 1.5f;
    private Vector3 fixedMousePosition; // Posizione del tocco fissata sull'asse y

    [Header("Input Detection Settings")]
    [Tooltip("Tempo dopo il quale viene obbligato il Touch se si sta premendo ma non Swipando")]
    [SerializeField] private float forceTouchTime = 0.35f;
    [Tooltip("Distanza minima da percorrere Swipando affinché venga considerato lo Swipe")]
    [SerializeField] private float swipeDetectDistance = 0.35f;
    [Tooltip("Lunghezza massima percorribile Swipando (non in linea d'aria)")]
    [SerializeField] private float swipeMaxLength = 3f;

    private Vector3 updatedPosition; // Posizione aggiornata all'interno del rilevamento
    private Vector3 movingDirection; // Direzione di Swipe aggiornata in base alla posizione attuale
    private float detectionPassedTime; // Tempo di detection
    
    [Header("Swipe Cooldown")]
    [SerializeField] private float defaultSwipeCooldown;
    [Tooltip("Tempo di cooldown dello stordimento da swipe")]
    [SerializeField] private float swipeStunCooldown;
    private float swipeCooldownDuration; // Cooldown di swipe attualmente attivo (default o stordimento)

    [Header("Swipe properties")]
    [SerializeField] private float swipeAreaRadius = 1f;
    [SerializeField] private float swipePhysicForce = 1f;
    [SerializeField] private float swipePhysicFriction = 1f;

    [Header("Swipe Trail")]
    [SerializeField] private GameObject swipeTrailPrefab;
    private GameObject swipeTrail;

    [Header("Stordimento da swipe")]
    [Tooltip("Intervallo di tempo fra un check e l'altro")]
    [SerializeField] private float swipeStunCheckTimer = 1f; // A quanti secondi fare il check
    [Tooltip("Massimo numero di swipe fra un check e l'altro, superare questo numero porta allo stordimento")]
    [SerializeField] private int swipeStunMaxSwipes = 2; // Quanti swipe sono concessi in quel lasso di tempo
    [Tooltip("Tempo di recupero dallo stordimento da swipe")]
    [SerializeField] private float swipeStunRecoveryTime = 1f; // Il tempo di stordimento dato da troppi swipe insieme
    private int swipesDone; // Numero di swipe effettuati attualmente
    private float swipesStunTimer; // Timer dello stordimento
    private Coroutine swipeStunRecovery; // Recupero dallo stordimento in corso

    [Header("VFX")]
    [SerializeField] private GameObject vfxTouchMiss;
    [SerializeField] private GameObject vfxTouchHit;
    [SerializeField] private GameObject vfxVenomTouch;
    [SerializeField] private GameObject vfxVenomTouchOverlay;  
    [SerializeField] private GameObject vfxAreaTouch;
    [SerializeField] private GameObject vfxSwipeStun;

    private float movedDistance; // Distanza percorsa fra le posizioni di rilevamento
    private bool detecting; // Sto rilevando
    private bool isSwiping; // sto swipando
    private bool swipeCoolingDown; // Tempo di recupero fra uno swipe e l'altro dovuto ad una maggior velocità dello standard
    

    void Start()
    {
        swipeCooldownDuration = defaultSwipeCooldown; // Imposta il cooldown di default
        vfxAreaTouch.GetComponent<ParticleSystem>().Stop();
    }

    void Update()
    {
        FixMousePosition();

        if(GameManager.Instance.Paused) return;
        
        // Detection starts on press even while a touch cooldown would apply; Touch checks
        // permissions later.
        if (Input.GetMouseButtonDown(0)) StartInputDetection();
        // Once detecting is cleared mid-press, held and released frames are ignored until the next
        // press.
        if (detecting) {
            if (Input.GetMouseButton(0)) UpdateInputDetection();
            if (Input.GetMouseButtonUp(0)) EndInputDetection();
        }

        SwipeStunUpdate();
    }

    private void FixMousePosition()
    {
        // Ottieni la posizione del mouse nel mondo di gioco e fissala all'altezza Workspace. In questo caso workspace è il piano
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, actionMask))
        {
            fixedMousePosition = hit.point;
            fixedMousePosition.y = workHeight;
        }
    }

    private void StartInputDetection()
    {
        detecting = true;
        updatedPosition = fixedMousePosition;
        movedDistance = 0f;
        detectionPassedTime = 0f;
    }

    // In base a quanto sta andando avanti e quanto spazio sta percorrendo, è sia swipe che touch.
    // Raccoglie anche tutti gli input per fare le direzioni giuste nello swipe
    private void UpdateInputDetection()
    {
        // Salva il vecchio punto in cui ti trovavi
        Vector3 oldPosition = updatedPosition;
        // Aggiorna le informazioni della posizione attuale
        updatedPosition = fixedMousePosition;
        // Calcola la direzione dello swipe in base al nuovo punto 
        movingDirection = updatedPosition - oldPosition;
        // Calcola la distanza percorsa e la somma alla distanza percorsa totale
        movedDistance += Vector3.Distance(oldPosition, updatedPosition);

        // Aggiorna il timer
        detectionPassedTime += Time.unscaledDeltaTime;

        // Se ho percorso una certa distanza minore della soglia, non viene considerata come swipe, quindi continua ad aspettare
        if (movedDistance > swipeDetectDistance)
        {
            // se non è in cooldown quindi swipabile
            if(!swipeCoolingDown)
            {
                // se ho percorso una distanza minore al massimo
                if(movedDistance <= swipeMaxLength)
                {
                    // se posso swipare (nel senso che il mio pezzo non si sta muovendo per ogni evenienza)
                    if(PlayerManager.Instance.canSwipe)
                    {
                        // sono in swipe
                        isSwiping = true;
                        // me lo segno
                        Swipe();
                    }
                }
                // altrimenti ho percorso troppo, mi fermo per forza
                else 
                { 
                    // Past the maximum with no swipe started, detection keeps running, and the
                    // release later falls through to Touch.
                    if(isSwiping)
                    {
                        // non sto più swipando
                        SwipeEnd();
                        detecting = false;
                        isSwiping = false;
                    }
                }
            }
            // altrimenti è in cooldown e non può essere swipato
            else
            {
                // A swipe attempted during cooldown cancels the press entirely, so it never
                // becomes a touch either.
                detecting = false;
            }
        } 
        // se non ho percorso una certa distanza e il forceTouchTime è trascorso, mi fermo
        else if (detectionPassedTime >= forceTouchTime)
        {
            // Held still for forceTouchTime, the press becomes a touch right away instead of
            // waiting for release.
            detecting = false;
            Touch();
        }
    }

    private void EndInputDetection()
    {
        detecting = false;
        if(isSwiping) 
        {
            SwipeEnd();
        }
        else
        {
            // in teoria non dovrebbe entrarci mai. Nel caso lo facesse qui arriviamo solo se non stavi swipando e stai cliccando per meno di forceTouchTime
            Touch();
        }
        // Reset after both paths so the next press starts as a non-swipe.
        isSwiping = false;
    }

    private void Touch()
    {
        // Se sei bloccato non puoi toccare per forza:
        if(!PlayerManager.Instance.canTouch)
        {
            // A blocked piece gets no feedback here, unlike the poisoned case below.
            return;
        } 
        
        // Se sei stato toccato dall'inchiostro, lo devi togliere toccando lo schermo in un punto qualsiasi
        if(PlayerManager.Instance.Poisoned)
        {
            // While poisoned, every tap only plays the venom effect and overlay; no fish or boss
            // is hit.
            Instantiate(vfxVenomTouch, fixedMousePosition, vfxVenomTouch.transform.localRotation);
            vfxVenomTouchOverlay.SetActive(true);
            return;
        }

        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, actionMask))
        {
            if(!PlayerManager.Instance.aoeTouch)
            {
                SingleTouch(hit);
            }
            else
            {
                AOETouch(hit);
            }
        }
    }

    private void SingleTouch(RaycastHit hit) 
    {
        // Se ho toccato un pesce procedo col colpirlo
        if(hit.collider.CompareTag("Fish"))
        {
            AudioManager._TouchFish = true;
            TouchFish(hit.collider.gameObject);
            Instantiate(vfxTouchHit, fixedMousePosition, vfxTouchHit.transform.localRotation);
        }
        // Se ho toccato il boss procedo col colpirlo
        else if(hit.collider.CompareTag("Boss 1"))
        {
            hit.collider.GetComponent<Boss1>().Hurt(PlayerManager.Instance.damage);
        }
        // Altrimenti ho sbagliato mira e mi ritorno in area di gioco
        else 
        {
            GameObject g = Instantiate(vfxTouchMiss, fixedMousePosition, vfxTouchMiss.transform.localRotation);
            GameObject childObject1 = g.transform.GetChild(0).gameObject;
            GameObject childObject2 = g.transform.GetChild(1).gameObject;
           // Copies of the first two children of the miss effect are spawned at their world
           // positions and activated, so the effect needs at least two children.
           GameObject instantiatedObject1= Instantiate(childObject1, g.transform.GetChild(0).position, vfxTouchMiss.transform.localRotation);
            GameObject instantiatedObject2 = Instantiate(childObject2, g.transform.GetChild(1).position, vfxTouchMiss.transform.localRotation);
            instantiatedObject1.SetActive(true);
            instantiatedObject2.SetActive(true);
            AudioManager._TouchEmpy = true;
        }
    }

    private void TouchFish(GameObject fishObject)
    {
        Fish fish = fishObject.GetComponent<Fish>();
        fish.Hurt(Fish.HurtMode.Touch, PlayerManager.Instance.damage);
        // The kill is counted only if life is at or below zero right after this hit, so hitting an
        // already dead fish can count again.
        if (fish.life <= 0)
        {
            AchievementManager.count++;
            
        }
        // Matched by the start of the GameObject name, so spawned "(Clone)" instances count too.
        if(fish.name.StartsWith("Moon Fish"))
        {
            Debug.Log("Moon Fish tocado");
            Achievement.moonFish = true;
        }
    }

    private void AOETouch(RaycastHit hit) 
    {
        // Calcola l'area e colpisci tutti i pesci all'interno della sfera
        vfxAreaTouch.transform.position = fixedMousePosition;
        vfxAreaTouch.GetComponent<ParticleSystem>().Play();
        // No layer mask here, so fish on any layer within aoeRadius are hit, and the sphere is
        // centered on the raw hit point, not the flattened one.
        Collider[] colliders = Physics.OverlapSphere(hit.point, PlayerManager.Instance.aoeRadius);
        for(int i = 0; i < colliders.Length; i++)
        {
            if(colliders[i].CompareTag("Fish"))
            {
                TouchFish(colliders[i].gameObject);
            }
        }
    }

    private void Swipe()
    {
        // Se ho swipato procedo con quello standard
        AudioManager._swipe=true;
        UpdateSwipeTrail();
        // Runs every frame the swipe continues, so fish inside the sphere get their swipeForce
        // replaced each frame with the latest direction.
        Collider[] colliders = Physics.OverlapSphere(fixedMousePosition, swipeAreaRadius, actionMask);
        foreach (Collider col in colliders)
        {
            if (col.gameObject.CompareTag("Player"))
            {
                SwipePlayer();
            }
            else if (col.gameObject.CompareTag("Fish"))
            {
                SwipeFish(col.gameObject);
            }
        }
    }

    private void SwipePlayer()
    {
        // Spingi il player se ' libero e fermo
        if(!PlayerManager.Instance.ReturningToPosition && PlayerManager.Instance.swipeForce.intensity <= 0) 
        {
            float weakness = GetSwipeWeakness(PlayerManager.Instance.swipeWeakness);
            // movingDirection is only this frame's movement, so the push direction and size follow
            // the last frame of motion, not the whole swipe.
            PlayerManager.Instance.swipeForce = new Fish.PhysicForce(movingDirection, swipePhysicForce * weakness, swipePhysicFriction);
        }
    }

    private void SwipeFish(GameObject fishObject)
    {
          Fish fish = fishObject.GetComponent<Fish>();
          float weakness = GetSwipeWeakness(fish.swipeWeakness);
          fish.swipeForce = new Fish.PhysicForce(movingDirection, swipePhysicForce * weakness, swipePhysicFriction);
    }

    private void SwipeEnd()
    {        
        // The reference is dropped without destroying the object, so each swipe leaves its trail
        // under this transform and the next swipe creates a new one.
        swipeTrail = null;
        // Counted once per ended swipe; SwipeStunUpdate reads and resets this count each check
        // interval.
        swipesDone++;
        StartCoroutine(SwipeCooldown(swipeCooldownDuration));
    }

    private void UpdateSwipeTrail()
    {
        if(swipeTrailPrefab)
        {
            if(!swipeTrail) swipeTrail = Instantiate(swipeTrailPrefab, transform);
            swipeTrail.transform.position = updatedPosition;
        }
        else 
        {
            Debug.LogWarning("Missing Swipe trail prefab, it won't be rendered");
        }
    }

    IEnumerator SwipeCooldown(float duration)
    {
        swipeCoolingDown = true;
        float passedTime = 0f;
        while (passedTime < duration)
        {
            passedTime += Time.deltaTime;
            yield return null;
        }
        swipeCoolingDown = false;
    }
    
    private float GetSwipeWeakness(Fish.SwipeWeakness weakness) {
        switch(weakness) {
            case Fish.SwipeWeakness.Null:
                return 0f;
            case Fish.SwipeWeakness.Low:
                return GameManager.Instance.swipeWeaknessLowMultiplier;
            case Fish.SwipeWeakness.Medium:
                return GameManager.Instance.swipeWeaknessMediumMultiplier;
            case Fish.SwipeWeakness.High:
                return GameManager.Instance.swipeWeaknessHighMultiplier;
        }
        // Unlisted enum values fall back to 0.5; Null gives 0, so such targets receive no push.
        return 0.5f;
    }

    private void SwipeStunUpdate()
    {
        // Controlla quanti swipe sono stati effettuati
        swipesStunTimer += Time.deltaTime;
        if(swipesStunTimer >= swipeStunCheckTimer)
        {
            swipesStunTimer = 0f;
            // With defaults, more than two swipes within one 1-second check start the stun.
            if(swipesDone > swipeStunMaxSwipes)
            {
                // A new stun restarts the recovery, so an earlier one cannot end it early.
                if (swipeStunRecovery != null) StopCoroutine(swipeStunRecovery);
                swipeStunRecovery = StartCoroutine(TooManySwipeRecovery(swipeStunRecoveryTime));
                vfxSwipeStun.SetActive(true);
            }
            swipesDone = 0;
        }
    }

    IEnumerator TooManySwipeRecovery(float duration)
    {
        // Only swipes ended after this point use the stun cooldown; one already cooling down keeps
        // its original duration.
        swipeCooldownDuration = swipeStunCooldown;
        float passedTime = 0f;
        while(passedTime < duration)
        {
            passedTime += Time.deltaTime;
            yield return null;
        }
        // il cooldown si resetta solo se esce dallo stordimento
        swipeCooldownDuration = defaultSwipeCooldown;
        vfxSwipeStun.SetActive(false);
    }

    private void OnDrawGizmos()
    {
        // Drawn with whatever color was left from the previous gizmo call, since the color is set
        // only after this.
        Gizmos.DrawSphere(fixedMousePosition, .25f);

        Gizmos.color = Color.magenta;
        if(isSwiping) 
        {
            Gizmos.DrawWireSphere(fixedMousePosition, swipeAreaRadius);
        }
    }
}
