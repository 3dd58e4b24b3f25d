/*
 * Runs a melody-memory minigame on seven stalactite notes. Awake reads the age category to choose
 * three-note or five-note melodies and the range for how many notes must be repeated. Start runs
 * Briefing, which plays an intro, walks the hippo in, chains three speeches and then plays the
 * first target melody. Taps are passed to AddNoteToTouchMelody: a wrong note shortens the next
 * melody and queues help, and a full match lengthens it. After three matched melodies WinThisGame
 * opens the gates and leaves the scene. Timed callbacks that could outlive the object are kept on
 * a stack that OnDestroy kills.
 */
using DG.Tweening;
using Extensions;
using OBTAVEL_Prototype;
using OBTAVEL_Tutorials;
using System.Collections.Generic;
using UnityEngine;

public class Scene8Controller : MonoBehaviour
{
    /// <summary>
    /// Pending 3-second timer that shows touch help after a fail speech; every new fail kills it
    /// before starting another, so at most one is pending.
    /// </summary>
    public Tween delayHelpTween { get; private set; }
    [SerializeField] HippyScene8 _hippy;
    [SerializeField] SpriteRenderer _background;
    [SerializeField] Transform _upperExit;
    [SerializeField] Transform _lowerExit;
    [SerializeField] PauseButton _pButton;
    /// <summary>
    /// Tweens pushed by Speak and the help timers; OnDestroy pops them all and kills those still
    /// playing.
    /// </summary>
    Stack<Tween> _destroyableTweens = new Stack<Tween>();
    FingerTutorial _finger;

    /// <summary>
    /// Counts wrong notes since the last completed melody; set back to zero on every success.
    /// </summary>
    int _failAttemptCount = 0;
    bool _isFirstFail;
    /// <summary>
    /// Set on the first wrong note that gets a speech, so the two-part help speech plays once;
    /// later fails use a random fail speech instead.
    /// </summary>
    private bool _touchedHelpWasSpeaked;

    List<string> _successfulSpeeches = new List<string>()
    {
        "uv-hp-11","uv-hp-23","uv-hp-27",
    };
    List<string> _failSpeeches = new List<string>()
    {
        "uv-hp-56","uv-hp-59","uv-hp-60",
    };

    RandomList<string> _randSuccessSpeeches;
    RandomList<string> _randFailSpeeches;

    [SerializeField] ButtonStalactite _note1;
    [SerializeField] ButtonStalactite _note2;
    [SerializeField] ButtonStalactite _note3;
    [SerializeField] ButtonStalactite _note4;
    [SerializeField] ButtonStalactite _note5;
    [SerializeField] ButtonStalactite _note6;
    [SerializeField] ButtonStalactite _note7;
    List<ButtonStalactite> _stalactites;
    /// <summary>
    /// Maps the note numbers 1 to 7 used in every melody array to their stalactites.
    /// </summary>
    Dictionary<int, ButtonStalactite> _notes;
    /// <summary>
    /// Number of leading notes of the target melody that are played and must be repeated; kept
    /// between _minNotesToRepeat and _maxNotesToRepeat.
    /// </summary>
    int _notesToRepeatCount;
    int _maxNotesToRepeat;
    int _minNotesToRepeat;

    /// <summary>
    /// Read from the first note's animator only, then used as the per-note spacing and end wait for
    /// every note.
    /// </summary>
    float _shakeDuration;

    int[] _twoAgeMelody1 = new int[] { 2, 5, 3 };
    int[] _twoAgeMelody2 = new int[] { 1, 4, 6 };
    int[] _twoAgeMelody3 = new int[] { 7, 5, 2 };
    int[] _twoAgeMelody4 = new int[] { 3, 6, 7 };
    int[] _twoAgeMelody5 = new int[] { 4, 5, 6 };
    int[] _twoAgeMelody6 = new int[] { 5, 2, 4 };

    int[] _fiveAgeMelody1 = new int[] { 2, 7, 5, 6, 5 };
    int[] _fiveAgeMelody2 = new int[] { 1, 3, 2, 4, 3 };
    int[] _fiveAgeMelody3 = new int[] { 6, 6, 4, 4, 5 };
    int[] _fiveAgeMelody4 = new int[] { 7, 5, 4, 3, 1 };
    int[] _fiveAgeMelody5 = new int[] { 5, 3, 1, 6, 2 };
    int[] _fiveAgeMelody6 = new int[] { 6, 3, 2, 4, 5 };

    List<int[]> _twoAgeMelodies;
    List<int[]> _fiveAgeMelodies;
    RandomList<int[]> _randomMelodies;
    int[] _targetMelody;
    List<int> _touchedMelody = new List<int>();

    int _successfulMelodies = 0;

    enum ResultOfRepeat
    {
        Success,
        Failed
    }

    /// <summary>
    /// Seven-note intro played during Briefing before any target melody is chosen.
    /// </summary>
    int[] _startMelody = new int[] { 1, 4, 3, 2, 1, 7, 6 };

    private void Awake()
    {
        _randSuccessSpeeches = new RandomList<string>(_successfulSpeeches);
        _randFailSpeeches = new RandomList<string>(_failSpeeches);

        _shakeDuration = _note1.Animator.GetClipLength("shake_and_light");

        _stalactites = new List<ButtonStalactite>() { _note1, _note2, _note3, _note4, _note5, _note6, _note7 };
        foreach (var stalactite in _stalactites)
        {
            stalactite.InitStalactite();
        }

        _notes = new Dictionary<int, ButtonStalactite>()
        {
            {1, _note1 },
            {2, _note2 },
            {3, _note3 },
            {4, _note4 },
            {5, _note5 },
            {6, _note6 },
            {7, _note7 },
        };

        _twoAgeMelodies = new List<int[]>()
        {
            _twoAgeMelody1,
            _twoAgeMelody2,
            _twoAgeMelody3,
            _twoAgeMelody4,
            _twoAgeMelody5,
            _twoAgeMelody6,
        };

        _fiveAgeMelodies = new List<int[]>()
        {
            _fiveAgeMelody1,
            _fiveAgeMelody2,
            _fiveAgeMelody3,
            _fiveAgeMelody4,
            _fiveAgeMelody5,
            _fiveAgeMelody6,
        };

        // Preschool gets three-note melodies with a repeat length that starts at 3 and can drop to
        // 2. Junior gets five-note melodies that start at 5 and can drop to 3. Any other stored
        // value leaves the melody list and counts unset.
        if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.preschool)
        {
            _randomMelodies = new RandomList<int[]>(_twoAgeMelodies);
            _notesToRepeatCount = 3;
            _maxNotesToRepeat = _notesToRepeatCount;
            _minNotesToRepeat = 2;
        }
        else if (PlayerPrefs.GetInt("age_category") == (int)AgeCategory.junior)
        {
            _randomMelodies = new RandomList<int[]>(_fiveAgeMelodies);
            _notesToRepeatCount = 5;
            _maxNotesToRepeat = _notesToRepeatCount;
            _minNotesToRepeat = 3;
        }
    }

    private void Start()
    {
        Briefing();
    }

    private void OnDestroy()
    {
        // Killing these stops delayed speech, help and follow-up callbacks from running after the
        // scene object is gone.
        while (_destroyableTweens.Count > 0)
        {
            var tween = _destroyableTweens.Pop();
            if (tween.IsActive() && tween.IsPlaying())
                tween.Kill();
        }
    }

    private void PlayStartMelody()
    {
        // Each note is 0.3 s after the one before, so the seven notes sound at 0.3, 0.6 and so on
        // up to 2.1 s.
        float delay = 0;
        for (var i = 0; i < _startMelody.Length; i++)
        {
            var note = _notes[_startMelody[i]];

            delay += 0.3f;
            if (i == 7)
                delay += 0.3f;

            DOVirtual.DelayedCall(delay, () =>
            {
                note.PlaySoundWithoutTouch(0.5f);
            });
        }
    }

    /// <summary>
    /// ПРоиграть техническую мелодию
    /// </summary>
    public void PlayMelody(bool playNewMelody = false, TweenCallback onMelodyPlay = null, bool activateButtonsOnEnd = true, bool showFingerHelp = false)
    {
        // Input is off while the melody plays. The hippo collider always comes back in the final
        // callback, the stalactites only if activateButtonsOnEnd is set.
        SetStalCollidersStates(false);
        _hippy.Collider.enabled = false;
        int[] currentMelody = null;

        // A new melody is drawn only on request; otherwise the current target is replayed, so an
        // earlier call must already have set one.
        if (playNewMelody)
        {
            _targetMelody = _randomMelodies.Get();
            currentMelody = _targetMelody;
        }
        else
            currentMelody = _targetMelody;

        float delay = 0;
        float fingerDelay = showFingerHelp ? 0.2f : 0.1f;

        // Only the first _notesToRepeatCount notes are played, capped by the melody's length: a
        // five-note melody with the count at 3 plays its first three notes.
        int melodyCount = currentMelody.Length > _notesToRepeatCount ? _notesToRepeatCount : currentMelody.Length;

        for (var i = 0; i < melodyCount; i++)
        {
            var note = _notes[currentMelody[i]];

            // With a 0.5 s shake clip and no finger help, the gap is 0.6 s, so three notes sound
            // at 0.6, 1.2 and 1.8 s. With finger help the gap grows to 0.7 s.
            delay += _shakeDuration + fingerDelay;
            DOVirtual.DelayedCall(delay, () =>
            {
                note.PlaySoundWithoutTouch(1f);

                if (showFingerHelp)
                {
                    // A new FingerTutorial is made for each note and replaces the field, so only
                    // the last one stays referenced.
                    _finger = new FingerTutorial(new Tap(note.transform, false));
                    _finger.Play();
                }
            });

            // One more clip length after the last note, input is restored and onMelodyPlay runs.
            if (i == melodyCount - 1)
            {
                DOVirtual.DelayedCall(delay + _shakeDuration, () =>
                {
                    _hippy.Collider.enabled = true;

                    if (activateButtonsOnEnd)
                        SetStalCollidersStates(true);

                    onMelodyPlay?.Invoke();
                });
            }
        }
    }

    /// <summary>
    /// Appends the tapped note and compares the whole tapped list with the start of the target.
    /// Returns false only when the required number of notes has matched. Returns true both while
    /// input is still partial and after a mistake has cleared the list.
    /// </summary>
    public bool AddNoteToTouchMelody(int value)
    {
        _touchedMelody.Add(value);
        for (int i = 0; i < _touchedMelody.Count; i++)
        {
            // On the first mismatch the repeat length drops by one, not below the minimum. The
            // tapped list is cleared and a help speech is queued, unless "hp-54" is already
            // sounding.
            if (_touchedMelody[i] != _targetMelody[i])
            {
                _failAttemptCount++;
                UpdateNotesToRepeatCount(ResultOfRepeat.Failed, _minNotesToRepeat, _maxNotesToRepeat);
                if (!AudioController.IsSoundPlaying("hp-54"))
                {
                    // The first fail plays two speeches in a row and only then arms the help
                    // timer.
                    if (!_touchedHelpWasSpeaked)
                    {
                        _touchedHelpWasSpeaked = true;
                        Speak("hp-54", onSpeechEnd: () =>
                        {
                            Speak("hp-52", onSpeechEnd: () =>
                            {
                                // Each fail path kills any pending help timer before starting a
                                // tracked new one, so only the latest fail shows help.
                                delayHelpTween.KillIfPlaying();
                                _destroyableTweens.Push(delayHelpTween = DOVirtual.DelayedCall(3, () =>
                                {
                                    _hippy.ShowHelpOnTouch();
                                },
                                true));
                            });
                        });
                    }
                    else
                    {
                        var randomSpeech = _randFailSpeeches.Get();
                        Speak(randomSpeech, onSpeechEnd: () =>
                        {
                            delayHelpTween.KillIfPlaying();
                            _destroyableTweens.Push(delayHelpTween = DOVirtual.DelayedCall(3, () =>
                            {
                                _hippy.ShowHelpOnTouch();
                            },
                            true));
                        });
                    }
                }

                _touchedMelody.Clear();
                return true;
            }
            else if (_touchedMelody[i] == _targetMelody[i] && i == _notesToRepeatCount - 1)
            {
                _failAttemptCount = 0;
                UpdateNotesToRepeatCount(ResultOfRepeat.Success, _minNotesToRepeat, _maxNotesToRepeat);
                _successfulMelodies++;
                // The first two successes wait 0.5 s, clear the taps, play a success speech and
                // start a new melody. The third success plays the closing speech and starts the
                // win sequence.
                if (_successfulMelodies < 3)
                {
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        _touchedMelody.Clear();
                        var randomSpeech = _randSuccessSpeeches.Get();
                        Speak(randomSpeech, onSpeechEnd: () =>
                        {
                            PlayMelody(playNewMelody: true);
                        });
                    });
                }
                else
                {
                    Speak("hp-53");
                    WinThisGame();
                    print("Ура мы смогли повторить все мелодии!");
                }

                // Stalactites stay disabled here; PlayMelody turns them back on at its end for the
                // next round.
                SetStalCollidersStates(false);
                return false;
            }
        }
        return true;
    }

    private void UpdateNotesToRepeatCount(ResultOfRepeat result, int minNotesCount, int maxNotesCount)
    {
        // For junior, the bounds are 3 to 5. Starting at 5, a fail gives 4 and another gives 3, a
        // third fail stays at 3, and a success then gives 4.
        _notesToRepeatCount = result == ResultOfRepeat.Success ? Mathf.Clamp(_notesToRepeatCount + 1, minNotesCount, maxNotesCount) : Mathf.Clamp(_notesToRepeatCount - 1, minNotesCount, maxNotesCount);
    }

    public void SetStalCollidersStates(bool state)
    {
        foreach (var stalactite in _stalactites)
        {
            stalactite.Collider.enabled = state;
        }
    }

    private void Briefing()
    {
        // The intro melody, the walk and the speech chain all start together. The final PlayMelody
        // passes activateButtonsOnEnd false, and its callback enables the hippo and the
        // stalactites itself.
        PlayStartMelody();

        AudioController.PlaySound("WalkongOnIce", volume: 0.6f);
        _hippy.animator.SetTrigger("walkLookUp");
        // The hippo walks linearly to world x -0.5 over 3 s, and the walking sound stops on
        // arrival.
        _hippy.transform.DOMoveX(-0.5f, 3).SetEase(Ease.Linear).OnComplete(() =>
        {
            AudioController.StopSound("WalkongOnIce");
            _hippy.animator.SetTrigger("idle");
        });

        Speak("hp-49", nextActionDelay: 0.5f, onSpeechEnd: () =>
        {
            Speak("hp-50", nextActionDelay: 0.5f, onSpeechEnd: () =>
            {
                Speak("hp-51", nextActionDelay: 0.5f, onSpeechEnd: () =>
                {
                    PlayMelody(playNewMelody: true, onMelodyPlay: () =>
                    {
                        _hippy.Collider.enabled = true;
                        SetStalCollidersStates(true);
                    }, activateButtonsOnEnd: false);
                });
            });
        });
    }

    private void WinThisGame()
    {
        // The camera pans for 2 s toward the background's right edge. Then the gates open while
        // the lower exit's sprites fade for the clip's length. After that the hippo walks out over
        // 4 s, the scene switches to IceHill with Map set as the next scene, and level 7 is
        // unlocked.
        Vector3 targetPosition = GetBriefingCameraTarget();
        // The gate animator is taken from the first child of _upperExit, and its "OpenGates"
        // length times the fades and the walk-out delay.
        var gatesAnimator = _upperExit.transform.GetChild(0).GetComponent<Animator>();
        var openDuration = gatesAnimator.GetClipLength("OpenGates");

        Camera.main.transform.DOMove(targetPosition, 2).SetEase(Ease.Linear).OnComplete(() =>
        {
            AudioController.PlaySound("OpenDoorBig");

            gatesAnimator.Play("OpenGates");
            // Only children that have a SpriteRenderer fade; others are skipped.
            for (int i = 0; i < _lowerExit.childCount; i++)
            {
                var spriteRenderer = _lowerExit.GetChild(i).GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                    spriteRenderer.DOFade(0, openDuration).SetEase(Ease.Linear);
            }

            DOVirtual.DelayedCall(openDuration, () =>
            {
                AudioController.PlaySound("WalkongOnIce", volume: 0.6f);

                _hippy.animator.SetTrigger("walk");
                _hippy.transform.DOLocalMoveX(10.5f, 4).SetEase(Ease.Linear).OnComplete(() =>
                {
                    AudioController.StopSound("WalkongOnIce");

                    HillScene.CutsceneOnHill.nextScene = Scenes.Map;

                    SceneLoader.Instance.SwitchToScene(Scenes.IceHill);
                    MapController.instance.UnlockLevel(7);
                });
            });
        });

    }

    private Vector3 GetBriefingCameraTarget()
    {
        // stageSize is the visible world width: an orthographic size of 5 at 16:9 gives 5 × 2 ×
        // 1.778 ≈ 17.8. Subtracting half of that from a background right edge at x 30 puts the
        // camera at about 21.1, so the view's right edge meets the background's. The camera keeps
        // its y and uses z -10.
        var stageSize = Camera.main.orthographicSize * 2 * Camera.main.aspect;
        var targetOffset = _background.bounds.max.x - stageSize / 2;

        return new Vector3(targetOffset, Camera.main.transform.position.y, -10);
    }

    /// <summary>
    /// The talk animation plays on layer 1 for as long as the value returned by PlaySound, then
    /// layer 1 returns to "empty". onSpeechEnd runs nextActionDelay seconds later. Both tweens
    /// are tracked so OnDestroy can kill them.
    /// </summary>
    void Speak(string speech, float nextActionDelay = 0, TweenCallback onSpeechEnd = null)
    {
        _hippy.animator.Play("talk_without_body", layer: 1);
        // The sound's returned length sets when talking ends. The false argument makes this timer
        // follow Time.timeScale, unlike the help timers created with true.
        var talkTween = DOVirtual.DelayedCall(AudioController.PlaySound(speech), () =>
        {
            _hippy.animator.Play("empty", layer: 1);
            if (onSpeechEnd != null)
            {
                _destroyableTweens.Push(DOVirtual.DelayedCall(nextActionDelay, () =>
                {
                    onSpeechEnd();
                }));
            }
        }, false);

        _destroyableTweens.Push(talkTween);
    }
}
