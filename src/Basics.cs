/*
 * Loops two cubes forever between their start and a (-2, 2, 0) offset, using two tween styles.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

	public Transform cubeA;
   
    public Transform cubeB;

    void Start(){

		DOTween.Init (false, true, LogBehaviour.ErrorsOnly);

		cubeA.DOMove (new Vector3 (-2, 2,0), 1)
			.SetRelative()
			.SetLoops (-1, LoopType.Yoyo);

        // Same motion, built through a getter and setter.
        DOTween.To(() => cubeB.position, z => cubeB.position = z, new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);

    }

}
