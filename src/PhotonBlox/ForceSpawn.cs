/*
 * Tells a PhotonSpawnPoint component to run its ForceSpawn method after an optional delay in
 * seconds. The spawn point is looked up on the target GameObject or its children, or on the owning
 * blox when the field is empty. The lookup happens on the first run, and the result is kept for
 * later runs.
 */
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlockAttribute("Photon", "Spawn Point", "Force Spawn",
        BlockType.Event,
		ShowName = "Force",
		Order = 50,
        Description = "Force a spawn point to start spawning.")]
    public class ForceSpawn : plyBlock
    {
        [plyBlockFieldAttribute("Spawn Point", 
            ShowName = true, ShowValue = true,
            EmptyValueName = "-own-",
			ShowAfterField = "to Spawn", SubName = "GameObject",
            Description = "The target Photon Spawn Point.")]
        public GameObject_Value target;

        [plyBlockFieldAttribute("after",
            ShowName = true, ShowValue = true,
            DefaultObject = typeof(Float_Value), EmptyValueName = "0",
            SubName = "Delay")]
        public Float_Value value;

        private PhotonSpawnPoint sp;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {

        }

        public override BlockReturn Run(BlockReturn param)
        {
            // Once sp is set, later runs skip the lookup, so a different result from the target
            // block is not picked up.
            if (sp == null)
                sp = target == null ? owningBlox.GetComponentInChildren<PhotonSpawnPoint>() : target.RunAndGetGameObject().GetComponentInChildren<PhotonSpawnPoint>();

            // MonoBehaviour.Invoke calls the named method on the spawn point after the given
            // number of seconds; an empty delay field passes 0.
            sp.Invoke("ForceSpawn", value != null ? value.RunAndGetFloat() : 0);

            return BlockReturn.OK;
        }
    }
}
