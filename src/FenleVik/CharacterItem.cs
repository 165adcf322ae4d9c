/*
 * On a pointer press, asks the most recently enabled CharacterSpot to display the player character
 * at this item's index.
 */
using DG.Tweening;
using plyGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenleVik
{
    public class CharacterItem : MonoBehaviour, IPointerDownHandler
    {
        public RawImage preview;

        public int index;

        private CharacterListHandler eventHandler;


        public void OnPointerDown(PointerEventData eventData)
        {
            CharacterSpot.Instance.ShowCharacter(index);
        }
    }
}
