/*
 * Spectator camera that follows a target at a fixed offset and shows whose view it is, in Russian
 * or English, chosen by the "Language" PlayerPrefs key. SetPlayerTargeting picks a player and
 * caches the "[Photon Characters]" parent. If the target turns null or is destroyed, Update falls
 * back to that parent's first child. NextTarget and PreviousTarget step a wrapping index through
 * the parent's children.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathCameraController: MonoBehaviour
{

    public Transform target;
    public Vector3 offset;

    [Space(5)]
    public Text informText;

    private Transform playersParents;

    /// <summary>
    /// The index is changed only by NextTarget and PreviousTarget, so after SetPlayerTargeting or
    /// the fallback, stepping counts from its last value rather than from the watched player.
    /// </summary>
    private int currentPlayer;

    public void SetPlayerTargeting(GameObject player, string name){
        // With a language other than these two, the label keeps its previous text.
        if(PlayerPrefs.GetString("Language", "English") ==  "Russian"){
            informText.text =  "Наблюдение за: <b>" + name + "</b>";
        }else if(PlayerPrefs.GetString("Language", "English") ==  "English"){
            informText.text =  "Watching of: <b>" + name + "</b>";
        }

        target = player.transform;

        playersParents = GameObject.Find("[Photon Characters]").transform;
    }

    void Update()
    {
        // Unity treats a destroyed Transform as false here, so this branch also runs when the
        // watched player's object is removed.
        if(target)
        {
            transform.position = target.position + offset;
        } else {
            playersParents = GameObject.Find("[Photon Characters]").transform;

            if(PlayerPrefs.GetString("Language", "English") ==  "Russian"){
                informText.text =  "Наблюдение за: <b>" + playersParents.GetChild(0).GetComponent<PhotonView>().owner.NickName + "</b>";
            }else if(PlayerPrefs.GetString("Language", "English") ==  "English"){
                informText.text =  "Watching of: <b>" + playersParents.GetChild(0).GetComponent<PhotonView>().owner.NickName + "</b>";
            }

            // The fallback to child 0 leaves currentPlayer untouched.
            target = playersParents.GetChild(0);
        }   
    }

    public void NextTarget(){
        // playersParents must already be set by SetPlayerTargeting or the Update fallback; with a
        // single child, nothing changes.
        if(playersParents.childCount != 1){
            currentPlayer++;

            // Wraps past the last child; e.g. with 3 children, an index of 2 becomes 3 and then 0.
            if(currentPlayer > playersParents.childCount - 1){
                currentPlayer = 0;
            }
            
            if(PlayerPrefs.GetString("Language", "English") ==  "Russian"){
                informText.text =  "Наблюдение за: <b>" + playersParents.GetChild(currentPlayer).GetComponent<PhotonView>().owner.NickName + "</b>";
            }else if(PlayerPrefs.GetString("Language", "English") ==  "English"){
                informText.text =  "Watching of: <b>" + playersParents.GetChild(currentPlayer).GetComponent<PhotonView>().owner.NickName + "</b>";
            }

            target = playersParents.GetChild(currentPlayer);
        }

    }

    public void PreviousTarget(){
        if(playersParents.childCount != 1){
            currentPlayer--;

            // Wraps below zero to the last child; e.g. with 3 children, an index of 0 becomes −1
            // and then 2.
            if(currentPlayer < 0){
                currentPlayer = playersParents.childCount - 1;
            }
            
            if(PlayerPrefs.GetString("Language", "English") ==  "Russian"){
                informText.text =  "Наблюдение за: <b>" + playersParents.GetChild(currentPlayer).GetComponent<PhotonView>().owner.NickName + "</b>";
            }else if(PlayerPrefs.GetString("Language", "English") ==  "English"){
                informText.text =  "Watching of: <b>" + playersParents.GetChild(currentPlayer).GetComponent<PhotonView>().owner.NickName + "</b>";
            }

            target = playersParents.GetChild(currentPlayer);
        }

    }

}
