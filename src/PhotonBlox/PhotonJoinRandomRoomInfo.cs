/*
 * Runs a block that announces OnJoiningRandomRoom through PhotonEventHandler and then asks
 * PhotonNetwork to join a random room that matches optional filters. Each field is a block value
 * that is resolved only when the block runs. The custom-properties and expected-users fields hold
 * names that are looked up in the owning blox's local variables and lists. Max players,
 * matchmaking mode and the SQL filter go straight into the join call. An empty field becomes null
 * or zero in that call.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon","Photon Network", "Join Random Room with Info", Type = BlockType.MainAction, ShowName = "Join Random Room with", Order = 0, Description="Attempts to join an open room with fitting, custom properties but fails if none is currently available.")]
    public class PhotonJoinRandomRoomInfo : plyBlock
    {
        /// <summary>An attempt to match a room with these custom properties will be made. To ignore, pass null. If not null, make sure 1-20 entries exist.</summary>
        [plyBlockField(ShowName = true, ShowValue = true, Name = "custom properties", SubName = "[Optional]Hashtable", 
                       Description = "Filters for rooms that match these custom properties (string keys and values). To ignore, pass null.", 
                       EmptyValueName = "-null-")]
        public String_Value customProps;

        /// <summary>
        /// Run casts this value to byte, so values above 255 wrap. For example, 300 is sent as 44.
        /// An empty field sends 0.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, Name = "Max Players", SubName = "[Optional]Int", 
                       Description = "Filters for a particular maxplayer setting. Use 0 to accept any maxPlayer value.",
                       CustomValueStyle = "plyBlox_BoldLabel",
                       EmptyValueName = "-0-")]
        public Int_Value max;

        /// <summary>
        /// Run casts this value to byte and then to Photon's MatchmakingMode, so the order of the
        /// MatchmakingModeEn members decides which mode is sent.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, Name = "Matchmaking Mode", SubName = "[Optional]MatchmakingMode", 
                       Description = "Selects one of the available matchmaking algorithms. See MatchmakingMode enum for options.",
                       CustomValueStyle = "plyBlox_BoldLabel")]
        public MatchmakingModeEn matchMakingMode = MatchmakingModeEn.FillRoom;


        /// <summary>
        /// If using SQL Lobby, this query serves as filter to let you find a room.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, Name = "SQL Filter", SubName = "[Optional]String", 
                       Description = "A filter-string for SQL-typed lobbies.",
                       CustomValueStyle = "plyBlox_BoldLabel",
                       EmptyValueName = "-null-")]
        public String_Value sqlFilter;


        /// <summary>
        /// Holds the name of a list on the owning blox, not the user ids themselves. Run turns each
        /// list item into a string with ToString before joining.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, Name = "Expected Users", SubName = "List<string>", 
                       Description = "Optional list of users (by UserId) who are expected to join this game and who you want to block a slot for. Strings only.",
                       EmptyValueName = "-null-")]
        public String_Value usersList;

        public override void Created()
        {
            // Every field is optional, so the block is marked valid unconditionally.
            blockIsValid = true;
        }


        public override BlockReturn Run(BlockReturn param)
        {
            // The message goes out before any field is evaluated or the join is requested.
            PhotonEventHandler.SendMonoMessage("OnJoiningRandomRoom", null);


            // local vars
           ExitGames.Client.Photon.Hashtable props = customProps == null ? null : owningBlox.GetLocalVarValue(customProps.RunAndGetString()) as ExitGames.Client.Photon.Hashtable;
            // When the field is empty, no list is looked up and expUS stays null, so no expected
            // users are sent.
            List<object> expUS = usersList == null ? null : owningBlox.GetList(usersList.RunAndGetString());


            if (PhotonNetwork.logLevel >= PhotonLogLevel.Informational) Debug.Log("JoinRandomRoom ExpectedProps " + props.ToStringFull());



            // The lobby is fixed to TypedLobby.Default, and no field chooses another. Expected
            // users become a string array: a list holding 12 and "bob" is sent as {"12", "bob"}.
            PhotonNetwork.JoinRandomRoom(props, max == null ? (byte)0 : (byte)max.RunAndGetInt(), (MatchmakingMode)(byte)this.matchMakingMode, TypedLobby.Default, sqlFilter == null ? null : sqlFilter.RunAndGetString(),
                expUS == null ? null : expUS.ConvertAll<string>(obj => obj.ToString()).ToArray());

            // Continue is returned without waiting for the join to finish.
            return BlockReturn.Continue;
        }

        /// <summary>
        /// The declaration order gives FillRoom 0, SerialMatching 1 and RandomMatching 2, and Run
        /// casts those numbers to MatchmakingMode. Reordering the members would change the mode
        /// that is sent.
        /// </summary>
        public enum MatchmakingModeEn { FillRoom, SerialMatching, RandomMatching };
    }
}
