using UnityEngine;

/// <summary>
/// The 3D model prefab of a pet by its number (the pet's row in the petData table), from
/// Pack/PetModel/&lt;number&gt;; null for a number no pet has, and the callers then use their
/// default model. The model carries its PlayAnim_FX, which the callers read.
/// </summary>
public static class ModelLoader
{
    const string MODEL_FOLDER = "Pack/PetModel/";

    public static Object get3DModel(int number)
    {
        PetDataController petController = onApplicationLaunched.petController;
        if (petController == null || petController.getPetDataFromNum(number) == null)
        {
            return null;
        }
        GameObject model = PrefabLoader.getPrefab(MODEL_FOLDER + number, LoadType.GAMEOBJECT) as GameObject;
        if (model != null && model.GetComponent<PlayAnim_FX>() == null)
        {
            model.AddComponent<PlayAnim_FX>();
        }
        return model;
    }
}
