using UnityEngine;
using System.Collections.Generic;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// This class will serialize a plyBlox local variables in networked game to all connected players
    /// </summary>
    /// <remarks>
    /// <para>** Important - this script can't be used alone</para>
    /// </remarks>
    /// 
    [RequireComponent(typeof(plyBlox))]
    [RequireComponent(typeof(PhotonView))]
    public class PhotonSerializeBlox : Photon.MonoBehaviour, IPunObservable
    {
        public List<string> serializeBloxVariables = new List<string>();

        plyBlox mBlox;

        /// <summary>
        /// Caching Method for plyBlox to be serialized
        /// </summary>
        public plyBlox blox
        {
            get
            {
                if (mBlox == null)
                {
                    mBlox = GetComponent<plyBlox>();
                }
                return mBlox;
            }
        }

        /// <summary>
        /// Constant Streaming
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="info"></param>
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            //when writing, means this player is the owner of this object. Send the values to all clients.
            if (stream.isWriting)
            {
                // Values are written in list order, and the reader takes them back in the same
                // order. Sender and receiver therefore need the same list, with the same variables
                // defined, for values to land on the right names.
                if (serializeBloxVariables.Count > 0 && blox != null)
                {
                    for (int i = 0; i < serializeBloxVariables.Count; i++)
                    {
                        string varName = serializeBloxVariables[i];

                        // Names that are empty or not defined on this plyBlox write nothing.
                        if (!blox.LocalVariableDefined(varName) || string.IsNullOrEmpty(varName))
                        {
                            continue;
                        }

                        object value = blox.GetLocalVarValue(varName);

                        // Only string, bool, float, int, Vector2 and Vector3 are written. A
                        // variable of any other type writes a null placeholder that the reader skips.
                        if (value is string)
                        {
                            stream.SendNext(value as string);
                        }
                        else if (value is bool)
                        {
                            stream.SendNext((bool)value);
                        }
                        else if (value is float)
                        {
                            stream.SendNext((float)value);
                        }
                        else if (value is int)
                        {
                            stream.SendNext((int)value);
                        }
                        else if (value is Vector2)
                        {
                            stream.SendNext((Vector2)value);
                        }
                        else if (value is Vector3)
                        {
                            stream.SendNext((Vector3)value);
                        }
                        else
                        {
                            stream.SendNext(null);
                        }
                    }

                }
            }
            else
            {
                if (serializeBloxVariables.Count > 0 && blox != null)
                {
                    for (int i = 0; i < serializeBloxVariables.Count; i++)
                    {
                        string varName = serializeBloxVariables[i];

                        // This skip must match the writer's skips. Each ReceiveNext below takes
                        // the next value in the stream, whatever name it was sent for.
                        if (!blox.LocalVariableDefined(varName) || string.IsNullOrEmpty(varName))
                        {
                            continue;
                        }

                        object value = stream.ReceiveNext();

                        if (value != null)
                        {
                            blox.SetLocalVarValue(varName, value);
                        }
                    }
                }
            }
        }
    }
}
