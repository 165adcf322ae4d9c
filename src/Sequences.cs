/*
 * Builds one sequence: rise while turning, then flatten, played as four yoyo loops.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

    // Use this for initialization
    void Start()
    {

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2, 1));
        mySequence.Join(target.DORotate(new Vector3(0,135,0), 1));
        mySequence.Append(target.DOScaleY(.2f, 1));
        // Duration() is 2 here (two appended 1-second steps), so the x-move spans the whole
        // sequence.
        mySequence.Insert(0, target.DOMoveX( 4, mySequence.Duration() ).SetRelative() ); 
        mySequence.SetLoops(4, LoopType.Yoyo) ;
    }

}
