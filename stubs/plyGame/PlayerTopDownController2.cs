// Stand-in for PlayerTopDownController2, another pack's top-down plyGame player controller: its input switches and click marker.
using UnityEngine;

public class PlayerTopDownController2 : plyGame.PlayerBaseController
{
	public bool allowButtonMove, allowClickMove, allowClickHoldMove, allowJump;
	public GameObject clickMarkerFab;
}
