/*
 * A character whose mood reflects the music and sound-effect settings stored in PlayerPrefs. Start
 * picks the mood from the saved values; the first PrepareConversation only chooses lines for that
 * mood and marks her as introduced. After that, each call moves the settings one step through the
 * cycle both on, music off, both off, back on, and sets matching lines and mood. SetMood sets
 * volume, note particles and two neck poses, and Update rocks the neck back and forth between
 * them.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Audiophile : MonoBehaviour
{
    public Conversation conversation;

    public bool hasIntroducedHerself;
    public TalkingPoint talkingPoint;
    public GameObject neck;
    public AudiophileMood mood;
    public SmoothStepHelper ssh;
    public Quaternion neckQA;
    public Quaternion neckQB;
    public ParticleSystem musicNotes;
    public ParticleSystem soundEffectNotes;

    public Hero hero;

    public void Start()
    {
        hero = Hero.GetHero();

        // GetInt returns 0 when a key is missing; 0, or a mixed pair such as music on with sound
        // off, matches no branch, so the mood stays as serialized.
        int enableMusic = PlayerPrefs.GetInt("enableMusic");
        int enableSoundEffects = PlayerPrefs.GetInt("enableSoundEffects");

        if ((enableMusic == 1) && (enableSoundEffects == 1))
        {
            SetMood(AudiophileMood.Happy);
        }
        else if ((enableMusic == -1) && (enableSoundEffects == 1))
        {
            SetMood(AudiophileMood.Sad);
        }
        else if ((enableMusic == -1) && (enableSoundEffects == -1))
        {
            SetMood(AudiophileMood.Depressed);
        }
    }

    public void PrepareConversation()
    {
        // The cycle steps only on the three listed pairs; any other pair leaves both settings and
        // the lines unchanged.
        if (hasIntroducedHerself)
        {
            int enableMusic = PlayerPrefs.GetInt("enableMusic");
            int enableSoundEffects = PlayerPrefs.GetInt("enableSoundEffects");

            // Turn Off Music
            if ((enableMusic == 1) && (enableSoundEffects == 1))
            {
                PlayerPrefs.SetInt("enableMusic", -1);
                conversation.sentences.Clear();
                conversation.sentences.Add(CreateSentence(5, "I've turned the music off for you."));
                conversation.sentences.Add(CreateSentence(5, "This makes me a little sad, but it's cool."));
                SetMood(AudiophileMood.Sad);
            }
            // Turn Off Sound Effects
            else if ((enableMusic == -1) && (enableSoundEffects == 1))
            {
                PlayerPrefs.SetInt("enableSoundEffects", -1);
                conversation.sentences.Clear();
                conversation.sentences.Add(CreateSentence(5, "Both the music and sound effects are turned off now."));
                conversation.sentences.Add(CreateSentence(4, "This makes me REALLY sad."));
                conversation.sentences.Add(CreateSentence(4, "It's like I've gone deaf."));
                conversation.sentences.Add(CreateSentence(3, "I hope you're happy."));
                SetMood(AudiophileMood.Depressed);

            }
            else if ((enableMusic == -1) && (enableSoundEffects == -1))
            {
                PlayerPrefs.SetInt("enableMusic", 1);
                PlayerPrefs.SetInt("enableSoundEffects", 1);
                conversation.sentences.Clear();
                conversation.sentences.Add(CreateSentence(5, "You're letting me turn the music and sound effects back on?!"));
                conversation.sentences.Add(CreateSentence(2, "Happy days!"));
                SetMood(AudiophileMood.Happy);
            }
        }
        else
        {
            // On first talk the Happy mood keeps the conversation's existing lines and only turns
            // her toward the hero.
            switch (mood)
            {
                case AudiophileMood.Happy:
                    GetComponent<ObjectAlwaysFacesHero>().FaceHero();
                    break;

                case AudiophileMood.Sad:
                    conversation.sentences.Clear();
                    conversation.sentences.Add(CreateSentence(1, "Hey."));
                    conversation.sentences.Add(CreateSentence(5, "Life is dull with only sound effects, but I'll survive."));
                    break;

                case AudiophileMood.Depressed:
                    conversation.sentences.Clear();
                    conversation.sentences.Add(CreateSentence(2, "Oh, it's you."));
                    conversation.sentences.Add(CreateSentence(2, "Hello, I guess."));
                    conversation.sentences.Add(CreateSentence(3, "I miss my tunes..."));
                    break;
            }

            hasIntroducedHerself = true;
        }
    }

    /// <summary>
    /// Each sentence is tied to this character's talkingPoint; vocalPlays is passed through
    /// unchanged.
    /// </summary>
    public ConversationSentence CreateSentence(int vocalPlays, string words)
    {
        return new ConversationSentence()
        {
            vocalPlays = vocalPlays,
            words = words,
            talkingPoint = talkingPoint
        };
    }

    public void SetMood(AudiophileMood newMood)
    {
        mood = newMood;
        switch (mood)
        {
            case AudiophileMood.Happy:

                // Only Happy and Depressed set AudioListener.volume; Sad leaves it as it is and
                // silences music by stopping the level's AudioSource.
                AudioListener.volume = 1;

                musicNotes.enableEmission = true;
                soundEffectNotes.enableEmission = false;

                // The neck is set to z = 4 and then to z = -1.53, and each local rotation is
                // stored as one end of the rocking motion.
                Vector3 currentLocalEulerAngles1 = neck.transform.localEulerAngles;
                currentLocalEulerAngles1.z = 4;
                neck.transform.localEulerAngles = currentLocalEulerAngles1;

                neckQA = neck.transform.localRotation;

                Vector3 currentLocalEulerAngles2 = neck.transform.localEulerAngles;
                currentLocalEulerAngles2.z = -1.53f;
                neck.transform.localEulerAngles = currentLocalEulerAngles2;

                neckQB = neck.transform.localRotation;

                ssh = SmoothStepHelper.CreateWithDuration(0.6f);

                GetComponent<ObjectAlwaysFacesHero>().FaceHero();

                // Start calls SetMood before any introduction, so the hop and the music restart
                // happen only when the mood changes through conversation.
                if (hasIntroducedHerself)
                {
                    GetComponent<Rigidbody2D>().AddForce(new Vector2(0.0f, Random.Range(125f, 135f)));
                    LevelCreator.GetLevelCreator().currentLevelContainer.GetComponent<AudioSource>().Play();
                }

                break;

            case AudiophileMood.Sad:

                musicNotes.enableEmission = false;
                soundEffectNotes.enableEmission = true;

                // Sad rocks between the default rotation and a small downward tilt, more slowly
                // than Happy.
                neckQA = Quaternion.identity;

                Vector3 currentLocalEulerAngles3 = neck.transform.localEulerAngles;
                currentLocalEulerAngles3.z = -2.83f;
                neck.transform.localEulerAngles = currentLocalEulerAngles3;

                neckQB = neck.transform.localRotation;

                ssh = SmoothStepHelper.CreateWithDuration(1.2f);

                GetComponent<ObjectAlwaysFacesHero>().enabled = true;

                if (hasIntroducedHerself)
                {
                    LevelCreator.GetLevelCreator().currentLevelContainer.GetComponent<AudioSource>().Stop();
                }

                break;

            case AudiophileMood.Depressed:

                AudioListener.volume = 0;

                GetComponent<ObjectAlwaysFacesHero>().enabled = false;
                GetComponent<ObjectAlwaysFacesHero>().FaceAwayFromHero();

                musicNotes.enableEmission = false;
                soundEffectNotes.enableEmission = false;

                Vector3 currentLocalEulerAngles4 = neck.transform.localEulerAngles;
                currentLocalEulerAngles4.z = -5.86f;
                neck.transform.localEulerAngles = currentLocalEulerAngles4;

                neckQA = neck.transform.localRotation;

                Vector3 currentLocalEulerAngles5 = neck.transform.localEulerAngles;
                currentLocalEulerAngles5.z = -9.23f;
                neck.transform.localEulerAngles = currentLocalEulerAngles5;

                neckQB = neck.transform.localRotation;

                ssh = SmoothStepHelper.CreateWithDuration(1.8f);
                break;
        }
    }

    public void Update()
    {
        // Neck position is eased between the two stored poses. When a sweep ends, the poses are
        // swapped and the timer restarts with the same duration, so a full back-and-forth takes
        // twice that duration.
        neck.transform.localRotation = Quaternion.Lerp(neckQA, neckQB, Mathf.SmoothStep(0, 1, ssh.GetPercentage()));

        if (Time.time >= ssh.endTime)
        {
            Quaternion Q1 = neckQB;
            Quaternion Q2 = neckQA;

            neckQB = Q2;
            neckQA = Q1;
            ssh = SmoothStepHelper.CreateWithDuration(ssh.duration);
        }
    }
}
