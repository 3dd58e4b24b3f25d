/*
 * Builds pools of tetris parts and particle systems from the children of scene parents, and deals
 * parts onto a panel of up to three slots. InitTetrisPool must run first; it fills the pools,
 * stores one signature per subtype and registers the panel points. A caller gets fitting subtypes
 * from GetSuitableSubTypes for a PartType, SearchDirection and free-place signature, then passes
 * them to CallTetPartBySubType, which activates pool parts at panel points. ClearPartsPanel scales
 * occupied points away and sends their parts back to the pool, and _partsOnPanel tracks what is
 * shown in between.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;

public class TetrisPool : MonoBehaviour
{
    /// <summary>
    /// Each of these four parents holds its pooled objects as direct children, read by the Init
    /// methods in child order.
    /// </summary>
    [SerializeField] private Transform _tetPartPoolParent;
    [SerializeField] private Transform _helpPartsParent;
    [SerializeField] private Transform _movingParticlesPoolParent;
    [SerializeField] private Transform _successParticlesPoolParent;
    /// <summary>
    /// The three main slots, used when three or more parts are dealt; _panelPoint2 alone is also
    /// the single-part slot.
    /// </summary>
    [SerializeField] private Transform _panelPoint1;
    [SerializeField] private Transform _panelPoint2;
    [SerializeField] private Transform _panelPoint3;
    /// <summary>
    /// The two slots used when exactly two parts are dealt, the top one first in
    /// _middlePanelPoints.
    /// </summary>
    [SerializeField] private Transform _topMidPanelPoint;
    [SerializeField] private Transform _botMidPanelPoint;

    /// <summary>
    /// Only exposed through properties; nothing in this class reads them.
    /// </summary>
    [SerializeField] private float _partToStartSpeed;
    [SerializeField] private float _partToTargetSpeed;

    private List<TetrisPart> _tetrisPartsPool = new List<TetrisPart>();
    /// <summary>
    /// CallTetPartBySubType adds each part it places here, and ClearPartsPanel removes the parts it
    /// returns to the pool.
    /// </summary>
    private List<TetrisPart> _partsOnPanel = new List<TetrisPart>();
    private List<TetrisPart> _helpPartsPool;
    private List<ParticleSystem> _movingParticles;
    private List<ParticleSystem> _successParticles;
    private List<Transform> _mainPanelPoints = new List<Transform>();
    private List<Transform> _middlePanelPoints = new List<Transform>();
    /// <summary>
    /// Main points followed by middle points; ClearPartsPanel scans this list for occupied slots.
    /// </summary>
    private List<Transform> _allPartPoints = new List<Transform>();
    /// <summary>
    /// Maps each subtype to the Signature of the first pool part of that subtype, filled by
    /// InitPartsSignatures and read by GetSuitableSubTypes.
    /// </summary>
    private Dictionary<PartSubType, List<bool>> _tetrisPartsSignatures;

    public List<TetrisPart> TetrisPartsPool => _tetrisPartsPool;

    public List<TetrisPart> PartsOnPanel => _partsOnPanel;

    public float PartToStartSpeed => _partToStartSpeed;

    public float PartToTargetSpeed => _partToTargetSpeed;

    public List<ParticleSystem> MovingParticles => _movingParticles;

    public List<ParticleSystem> SuccessParticles => _successParticles;

    public List<TetrisPart> HelpPartsPool => _helpPartsPool;

    public Transform TetPartPoolParent => _tetPartPoolParent;

    public Transform HelpPartsParent => _helpPartsParent;

    public Transform MovingParticlesPoolParent => _movingParticlesPoolParent;

    public Transform SuccessParticlesPoolParent => _successParticlesPoolParent;

    /// <summary>
    /// InitPartsSignatures looks subtypes up in _tetrisPartsPool, so InitPartsPool must come before
    /// it. InitPanelPoints appends to lists that are never cleared, so this method is meant to run
    /// once.
    /// </summary>
    public void InitTetrisPool()
    {
        InitPartsPool();
        InitHelpPartsPool();
        InitParticlesPool();
        InitPartsSignatures();
        InitPanelPoints();
    }

    private void InitPartsPool()
    {
        // Replaced rather than appended to, so the pool always mirrors the parent's current
        // children.
        _tetrisPartsPool = new List<TetrisPart>();
        for (int i = 0; i < TetPartPoolParent.childCount; i++)
        {
            var part = TetPartPoolParent.GetChild(i).GetComponent<TetrisPart>();
            _tetrisPartsPool.Add(part);
        }

        foreach (var part in _tetrisPartsPool)
        {
            part.InitPart();
        }
    }

    private void InitHelpPartsPool()
    {
        _helpPartsPool = new List<TetrisPart>();
        for (int i = 0; i < HelpPartsParent.childCount; i++)
        {
            var part = HelpPartsParent.GetChild(i).GetComponent<TetrisPart>();
            _helpPartsPool.Add(part);
        }

        foreach (var part in _helpPartsPool)
        {
            part.InitPart();
        }
    }

    /// <summary>
    /// Collects the ParticleSystem on each child of the moving and success parents into two lists;
    /// nothing is played here.
    /// </summary>
    private void InitParticlesPool()
    {
        _movingParticles = new List<ParticleSystem>();
        for (int i = 0; i < MovingParticlesPoolParent.childCount; i++)
        {
            var particle = MovingParticlesPoolParent.GetChild(i).GetComponent<ParticleSystem>();
            _movingParticles.Add(particle);
        }

        _successParticles = new List<ParticleSystem>();
        for (int i = 0; i < SuccessParticlesPoolParent.childCount; i++)
        {
            var particle = SuccessParticlesPoolParent.GetChild(i).GetComponent<ParticleSystem>();
            _successParticles.Add(particle);
        }
    }

    /// <summary>
    /// Main points go in order 1, 2, 3 and middle points top then bottom; CallTetPartBySubType
    /// walks these lists by index.
    /// </summary>
    private void InitPanelPoints()
    {
        _mainPanelPoints.Add(_panelPoint1);
        _mainPanelPoints.Add(_panelPoint2);
        _mainPanelPoints.Add(_panelPoint3);

        _middlePanelPoints.Add(_topMidPanelPoint);
        _middlePanelPoints.Add(_botMidPanelPoint);

        _allPartPoints.AddRange(_mainPanelPoints);
        _allPartPoints.AddRange(_middlePanelPoints);
    }

    /// <summary>
    /// Lists 24 subtypes with empty placeholders, then replaces each with the Signature of the
    /// first pool part of that subtype. First throws InvalidOperationException when no pool part
    /// has a listed subtype, so the pool parent needs at least one part of each.
    /// </summary>
    private void InitPartsSignatures()
    {
        _tetrisPartsSignatures = new Dictionary<PartSubType, List<bool>>
        {
            { PartSubType.SimpleCell, new List<bool>() },

            { PartSubType.Horiz3Line, new List<bool>() },
            { PartSubType.Vert3Line, new List<bool>() },

            { PartSubType.Cube, new List<bool>() },

            { PartSubType.Vert6HorRight_0deg, new List<bool>() },
            { PartSubType.Horiz6HorRight_90deg, new List<bool>() },
            { PartSubType.Vert6HorRight_180deg, new List<bool>() },
            { PartSubType.Horiz6HorRight_270deg, new List<bool>() },

            { PartSubType.Vert6HorLeft_0deg, new List<bool>() },
            { PartSubType.Horiz6HorLeft_90deg, new List<bool>() },
            { PartSubType.Vert6HorLeft_180deg, new List<bool>() },
            { PartSubType.Horiz6HorLeft_270deg, new List<bool>() },

            { PartSubType.Vert6LeftZig_0deg, new List<bool>() },
            { PartSubType.Horiz6LeftZig_90deg, new List<bool>() },

            { PartSubType.Vert6RightZig_0deg, new List<bool>() },
            { PartSubType.Horiz6RightZig_90deg, new List<bool>() },

            { PartSubType.Horiz6Trigent_0deg, new List<bool>() },
            { PartSubType.Horiz6Trigent_180deg, new List<bool>() },
            { PartSubType.Vert6Trigent_0deg, new List<bool>() },
            { PartSubType.Vert6Trigent_180deg, new List<bool>() },

            { PartSubType.Angle3_0deg, new List<bool>() },
            { PartSubType.Angle3_90deg, new List<bool>() },
            { PartSubType.Angle3_180deg, new List<bool>() },
            { PartSubType.Angle3_270deg, new List<bool>() }
        };

        for (int i = 0; i < _tetrisPartsSignatures.Count; i++)
        {
            // Keys.ElementAt(i) is evaluated again inside the lambda; i is unchanged while First
            // runs, so both calls name the same key.
            _tetrisPartsSignatures[_tetrisPartsSignatures.Keys.ElementAt(i)] = _tetrisPartsPool.First(part => part.SubType == _tetrisPartsSignatures.Keys.ElementAt(i)).Signature;
        }
    }

    /// <summary>
    /// Returns every subtype that passes the name, length and fit tests below, or an empty list
    /// when none does.
    /// </summary>
    public List<PartSubType> GetSuitableSubTypes(PartType typeToFind, SearchDirection searchDirection, List<bool> freePlaceSignature)
    {
        List<PartSubType> suitableSubtypes = new List<PartSubType>();

        for (int i = 0; i < _tetrisPartsSignatures.Count; i++)
        {
            var currentKey = _tetrisPartsSignatures.Keys.ElementAt(i);

            // The name test is a substring match on enum names, so PartType.Angle3 picks
            // Angle3_0deg through Angle3_270deg. The count check comes before
            // IsPartSuitableToFreePlace so its index-based checks stay within both lists.
            if (currentKey.ToString().Contains(typeToFind.ToString()) && 
                !suitableSubtypes.Contains(currentKey) && 
                _tetrisPartsSignatures[currentKey].Count == freePlaceSignature.Count &&
                IsPartSuitableToFreePlace(freePlaceSignature, searchDirection, typeToFind, _tetrisPartsSignatures[currentKey]))
            {
                suitableSubtypes.Add(currentKey);
            }
        }

        return suitableSubtypes;
    }

    /// <summary>
    /// A true entry in partSignature always needs a true entry at the same index in
    /// freePlaceSignature. For Horiz6 and Vert6, indices chosen by searchDirection must also match
    /// exactly, so the part must be false wherever the free place is false there. Angle3 applies
    /// only the loose rule, to every index. Any other part type, or a SearchDirection absent from
    /// the switch, returns true unchecked.
    /// </summary>
    public bool IsPartSuitableToFreePlace(List<bool> freePlaceSignature, SearchDirection searchDirection, PartType typeOfPart, List<bool> partSignature)
    {
        if (typeOfPart == PartType.Horiz6 || typeOfPart == PartType.Vert6)
        {
            switch (searchDirection)
            {
                // Example for Horiz6: free [T,T,F,T,F,T] and part [T,T,F,T,F,F] match on 0 to 3,
                // and at 4 and 5 the part uses no false place, so this returns true; a part with
                // true at index 4 returns false.
                case SearchDirection.FromLeftTopCorner:
                    if (typeOfPart == PartType.Horiz6)
                    {
                        if (freePlaceSignature[0] != partSignature[0]) return false;
                        if (freePlaceSignature[1] != partSignature[1]) return false;
                        if (freePlaceSignature[2] != partSignature[2]) return false;
                        if (freePlaceSignature[3] != partSignature[3]) return false;
                        if (freePlaceSignature[4] == false && partSignature[4] == true) return false;
                        if (freePlaceSignature[5] == false && partSignature[5] == true) return false;
                    }
                    else
                    {
                        if (freePlaceSignature[0] != partSignature[0]) return false;
                        if (freePlaceSignature[1] != partSignature[1]) return false;
                        if (freePlaceSignature[2] != partSignature[2]) return false;
                        if (freePlaceSignature[3] == false && partSignature[3] == true) return false;
                        if (freePlaceSignature[4] != partSignature[4]) return false;
                        if (freePlaceSignature[5] == false && partSignature[5] == true) return false;
                    }
                    break;
                // Loose entries here are 1 and 2 for Horiz6, and 1 and 3 for Vert6; the rest must
                // match.
                case SearchDirection.FromLeftBottomCorner:
                    if (typeOfPart == PartType.Horiz6)
                    {
                        if (freePlaceSignature[0] != partSignature[0]) return false;
                        if (freePlaceSignature[1] == false && partSignature[1] == true) return false;
                        if (freePlaceSignature[2] == false && partSignature[2] == true) return false;
                        if (freePlaceSignature[3] != partSignature[3]) return false;
                        if (freePlaceSignature[4] != partSignature[4]) return false;
                        if (freePlaceSignature[5] != partSignature[5]) return false;
                    }
                    else
                    {
                        if (freePlaceSignature[0] != partSignature[0]) return false;
                        if (freePlaceSignature[1] == false && partSignature[1] == true) return false;
                        if (freePlaceSignature[2] != partSignature[2]) return false;
                        if (freePlaceSignature[3] == false && partSignature[3] == true) return false;
                        if (freePlaceSignature[4] != partSignature[4]) return false;
                        if (freePlaceSignature[5] != partSignature[5]) return false;
                    }
                    break;
                // Loose entries here are 0 and 1 for Horiz6, and 0 and 2 for Vert6.
                case SearchDirection.FormRightBottomCorner:
                    if (typeOfPart == PartType.Horiz6)
                    {
                        if (freePlaceSignature[0] == false && partSignature[0] == true) return false;
                        if (freePlaceSignature[1] == false && partSignature[1] == true) return false;
                        if (freePlaceSignature[2] != partSignature[2]) return false;
                        if (freePlaceSignature[3] != partSignature[3]) return false;
                        if (freePlaceSignature[4] != partSignature[4]) return false;
                        if (freePlaceSignature[5] != partSignature[5]) return false;
                    }
                    else
                    {
                        if (freePlaceSignature[0] == false && partSignature[0] == true) return false;
                        if (freePlaceSignature[1] != partSignature[1]) return false;
                        if (freePlaceSignature[2] == false && partSignature[2] == true) return false;
                        if (freePlaceSignature[3] != partSignature[3]) return false;
                        if (freePlaceSignature[4] != partSignature[4]) return false;
                        if (freePlaceSignature[5] != partSignature[5]) return false;
                    }
                    break;
            }
        }
        else if (typeOfPart == PartType.Angle3)
        {
            // Runs over freePlaceSignature's length, which GetSuitableSubTypes has made equal to
            // partSignature's.
            for (int i = 0; i < freePlaceSignature.Count; i++)
            {
                if (freePlaceSignature[i] == false && partSignature[i] == true) return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Shrinks each occupied panel point to zero over scaleDuration; each tween's completion
    /// restores the point's scale and returns its parts to the pool. onPanelCleared runs once: at
    /// once when no point holds a child, otherwise when the last occupied point finishes.
    /// </summary>
    public void ClearPartsPanel(float scaleDuration = 0.3f, Action onPanelCleared = null)
    {
        var targetPointCount = 0;
        // Shared by all completion callbacks; each one increments it, and the one that reaches
        // targetPointCount fires onPanelCleared.
        var currentPointCount = 0;


        for (int i = 0; i < _allPartPoints.Count; i++)
        {
            if (_allPartPoints[i].childCount > 0)
            {
                targetPointCount++;
            }
        }

        if (targetPointCount == 0)
        {
            if (onPanelCleared != null)
            {
                onPanelCleared();
            }
        }
        else
        {
            for (int i = 0; i < _allPartPoints.Count; i++)
            {
                // Declared inside the loop so each completion closure keeps its own point.
                var point = _allPartPoints[i];
                if (point.childCount > 0)
                {
                    point.DOScale(Vector3.zero, scaleDuration).OnComplete(() =>
                    {
                        AudioController.PlaySound("EmerganceTetrisBlock", AudioController.StreamGroup.FX);
                        point.localScale = Vector3.one;
                        for (int j = 0; j < point.childCount; j++)
                        {
                            // GetChild(0) takes whichever child is first now, as reparenting a
                            // part removes it from the point.
                            var partOnPanel = point.GetChild(0).GetComponent<TetrisPart>();
                            partOnPanel.transform.SetParent(TetPartPoolParent);
                            partOnPanel.transform.localPosition = Vector3.zero;
                            partOnPanel.transform.localScale = Vector3.one;
                            _partsOnPanel.Remove(partOnPanel);
                            partOnPanel.gameObject.SetActive(false);
                        }

                        currentPointCount++;
                        if (currentPointCount == targetPointCount)
                        {
                            if (onPanelCleared != null)
                            {
                                onPanelCleared();
                            }
                        }
                    }).SetEase(Ease.Linear);
                }
            }
        }
    }

    /// <summary>
    /// Removes duplicate subtypes, takes the first pool part of each and places them by count: one
    /// goes to _panelPoint2, two to the middle points, three or more to the main points. Each point
    /// pops in from scale zero to one over 0.7 seconds, and the part's collider is enabled only
    /// when that tween completes. An empty list only logs an error.
    /// </summary>
    public void CallTetPartBySubType(List<PartSubType> suitableSubTypes)
    {
        TetrisPart currentPart;
        var subTypes = new List<PartSubType>();

        for (int i = 0; i < suitableSubTypes.Count; i++)
        {
            if (!subTypes.Contains(suitableSubTypes[i]))
            {
                subTypes.Add(suitableSubTypes[i]);
            }
        }

        var suitableParts = new List<TetrisPart>();

        for (int i = 0; i < subTypes.Count; i++)
        {
            // First throws when no pool part has that subtype; with the pool unchanged, the same
            // part comes back for a subtype on every call.
            suitableParts.Add(_tetrisPartsPool.First(part => part.SubType == subTypes[i]));
        }

        if (suitableParts.Count > 0)
        {
            if (suitableParts.Count == 1)
            {
                currentPart = suitableParts[0];
                currentPart.gameObject.SetActive(true);
                _panelPoint2.localScale = Vector3.zero;
                currentPart.SetPartToPointInPanel(_panelPoint2.position);
                // Read after SetPartToPointInPanel, so it records wherever that call left the
                // part.
                currentPart.StartPosition = currentPart.transform.position;
                currentPart.transform.SetParent(_panelPoint2);
                _partsOnPanel.Add(currentPart);
                _panelPoint2.DOScale(Vector3.one, 0.7f).OnComplete(() =>
                {
                    currentPart.PartCollider.enabled = true;
                });
            }
            else if (suitableParts.Count == 2)
            {
                // Pairs suitableParts[0] with the top middle point and suitableParts[1] with the
                // bottom one.
                for (int i = 0; i < _middlePanelPoints.Count; i++)
                {
                    var partOfType = suitableParts[i];
                    partOfType.gameObject.SetActive(true);
                    var panelPoint = _middlePanelPoints[i];
                    panelPoint.localScale = Vector3.zero;
                    partOfType.SetPartToPointInPanel(panelPoint.position);
                    partOfType.StartPosition = partOfType.transform.position;
                    partOfType.transform.SetParent(panelPoint);
                    _partsOnPanel.Add(partOfType);
                    panelPoint.DOScale(Vector3.one, 0.7f).OnComplete(() =>
                    {
                        partOfType.PartCollider.enabled = true;
                    });
                }
            }
            else if (suitableParts.Count >= 3)
            {
                for (int i = 0; i < _mainPanelPoints.Count; i++)
                {
                    // Picks the part with the most signature entries among those left, ties going
                    // to the earlier entry, so larger shapes take earlier slots. Example: counts
                    // 6, 1, 6, 4 place the first 6, then the second 6, then the 4; the 1 is not
                    // shown. Only three parts are placed however many fit.
                    var partOfType = suitableParts
                        .First(part => part.Signature.Count == suitableParts.Max(p => p.Signature.Count));
                    suitableParts.Remove(partOfType);
                    var panelPoint = _mainPanelPoints[i];
                    partOfType.gameObject.SetActive(true);
                    panelPoint.localScale = Vector3.zero;
                    partOfType.SetPartToPointInPanel(panelPoint.position);
                    partOfType.StartPosition = partOfType.transform.position;
                    partOfType.transform.SetParent(panelPoint);
                    _partsOnPanel.Add(partOfType);
                    panelPoint.DOScale(Vector3.one, 0.7f).OnComplete(() =>
                    {
                        partOfType.PartCollider.enabled = true;
                    });
                }
            }
        }
        else
        {
            Log.Error("There is no suitable SubTypes in this case.");
        }
    }

    /// <summary>
    /// Enables or disables the Collider2D of every part in _partsOnPanel together.
    /// </summary>
    public void SetPartsOnPanelCollidersState(bool colliderState)
    {
        foreach (var part in _partsOnPanel)
        {
            part.GetComponent<Collider2D>().enabled = colliderState;
        }
    }
}
