/*
 * Drives the hostage who follows the player. checkDistance runs every 0.3 s and chooses between
 * following the player with the NavMeshAgent, standing, calling for help, or setting the player's
 * gameStat to Success near a fixed goal point. Within 20 units of that point it sets isUseCC, and
 * Update then steers with the CharacterController instead of the agent. hostageGethit, called when
 * the player shoots the hostage, freezes all of this through isGethit.
 */
using UnityEngine;

public class HostageCntrol : MonoBehaviour {
    private UnityEngine.AI.NavMeshAgent agent;
    private CharacterController cc;
    private bool isUseCC;
    private Animation _animation;
    /// <summary>
    /// One row of spawn points per level; setHostagePoint picks a random entry of the row for the
    /// current level.
    /// </summary>
    private Vector3[][] points;

    private float dis_person;
    public bool isGethit;
    public AudioClip[] clips;
    private AudioSource audioSource;

    public Transform personTransform;
    // Use this for initialization
    void Start () {
        
        points = new Vector3[][] {
            new Vector3[5]{
            new Vector3(32.58f,0.2745f,-16.34f),
            new Vector3(33.82f,0.07f,-7.43f),
            new Vector3(17.15f,0.07f,-7.81f),
            new Vector3(11.91f,0.07f,4.26f),
            new Vector3(8.13f,0.07f,-7.52f)
            },
            new Vector3[5]{
            new Vector3(-7f,0.7f,4.2f),
            new Vector3(-8.22f,0.9f,0.46f),
            new Vector3(30.36f,0,-48.11f),
            new Vector3(15.61f,0,-40.47f),
            new Vector3(49.06f,0,-44.43f)
            },
            new Vector3[3]{
                new Vector3(52.245f, 5.656f, -50.772f),
                new Vector3(-13.75f, 1.31f, -30.41f),
                new Vector3(32.393f, 5.305f, 25.219f)
            }
        };
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        cc = GetComponent<CharacterController>();
        // The agent stops 3.4 units short of its destination, which checkDistance sets to the
        // player's position.
        agent.stoppingDistance = 3.4f;
        personTransform = GameObject.Find("MyFirstPerson").transform;

        _animation = GetComponent<Animation>();
        audioSource = GetComponent<AudioSource>();

        InvokeRepeating("checkDistance", 1f, 0.3f);

        setHostagePoint();
    }
	
	// Update is called once per frame
	void Update () {
        if (isUseCC && !isGethit)
        {
            dis_person = Vector3.Distance(transform.position, personTransform.position);
            // Between 2 and 10 units from the player, the hostage walks straight at them at 0.08
            // units per frame with the agent off. Closer or farther, it idles with the agent back
            // on.
            if (dis_person < 10 && dis_person > 2)
            {
                if (agent.enabled)
                {
                    agent.enabled = false;
                }
                transform.LookAt(personTransform);
                cc.Move(transform.forward *0.08f);
                _animation.Play("run");
            }
            else
            {
                if (!agent.enabled)
                {
                    agent.enabled = true;
                }
                _animation.Play("idle");
            }
        }
	}

    public void hostageGethit()
    {
        isGethit = true;
        _animation.Play("dead");
        if (agent.enabled)
        {
            agent.enabled = false;
        }
        audioSource.clip = clips[0];
        audioSource.Play();
    }
    
    /// <summary>
    /// The row follows LV: -1 and 1 give row 0, 2 gives row 1, and 3 gives row 2. The agent is off
    /// while the position is set and is turned on afterwards.
    /// </summary>
    public void setHostagePoint()
    {
        isGethit = false;
        agent.enabled = false;
        int lv = 1;

        if (Carcase_Manager.LV == -1)
        {
            lv = 0;
        }
        else
        {
            lv = Carcase_Manager.LV - 1;
        }

        transform.position = points[lv][Random.Range(0, points[lv].Length)];
        agent.enabled = true;
    }
    void checkDistance()
    {
        if (isGethit)
        {
            return;
        }
            
        float dist = Vector3.Distance(transform.position, new Vector3(74.9f, 0.01865f, 40.87f));      
       
        // Within 3 units of the fixed point the run succeeds, unless the player has already quit.
        if (dist < 3)
        { 
            if (personTransform.GetComponent<PersonPlayControl>().gameStat != GameSTAT.Quit)
            {
                personTransform.GetComponent<PersonPlayControl>().gameStat = GameSTAT.Success;
                isUseCC = false;
            }         
            return;
        }
        else if (dist < 20)
        {
            // From 3 to 20 units out, Update takes over movement with the CharacterController.
            isUseCC = true;
            if (agent.enabled)
            {
                agent.enabled = false;
            }
        }
        else
        {
            isUseCC = false;           
            // Beyond 20 units from the point, behaviour depends on the distance to the player and
            // the height difference. For example, 15 units away and 1 unit lower takes the
            // following branch, and 30 units away on level ground takes the help branch.
            float dist_person = Vector3.Distance(transform.position, personTransform.position);
            float dist_person_y = Mathf.Abs(transform.position.y - personTransform.position.y);
            if (dist_person < 3.5 && dist_person_y < 0.5f)
            {
                if (agent.enabled)
                {
                    agent.enabled = false;
                }
                _animation.Play("idle");
                return;
            }
            else if (dist_person < 20 && dist_person_y < 2.5f)
            {
                if (!agent.enabled)
                {
                    agent.enabled = true;
                }
                agent.SetDestination(personTransform.position);
                _animation.Play("run");               
                return;
            }
            else if (dist_person < 35 && dist_person_y < 0.5f)
            {
                if (agent.enabled)
                {
                    agent.enabled = false;
                }
                // The help call sets clips[1] but does not restart it while it is already playing.
                audioSource.clip = clips[1];
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }          
                _animation.Play("help");
                return;
            }
            else
            {
                agent.enabled = false;
                _animation.Play("idle");
            }

        }
        
    }

    void OnDestroy()
    {
        CancelInvoke();
    }
}
