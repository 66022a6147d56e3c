using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConfigTests
{
    [Fact]
    public void DataManagersReadAllFiveConfigs()
    {
        Engine.Clear();
        GameObject go = new GameObject("Managers");
        GunDataManager guns = go.AddComponent<GunDataManager>();
        RolesDataManager roles = go.AddComponent<RolesDataManager>();
        Assert.Equal(21, guns.gunConfig.Length);
        Assert.Equal(24, guns.levelConfig.Length);
        Assert.Equal(3, roles.mercenaryConfig.Length);
        Assert.Equal(8, roles.equipmentConfig.Length);
        Assert.NotEmpty(roles.rolesConfig);
    }

    [Fact]
    public void ProfileIsSavedAndReadBack()
    {
        Engine.Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        PlayerState saved = new GameObject("A").AddComponent<PlayerState>();
        saved.GoldNum = 12345;
        saved.MainGunId = 7;
        saved.MercenaryNum = 2;
        saved.MercenaryIdArray.Add(0);
        saved.MercenaryIdArray.Add(2);
        saved.EquipmentsId[3] = 5;
        saved.Exp = 42.5f;
        saved.CurDataSave();
        PlayerState read = new GameObject("B").AddComponent<PlayerState>();
        read.CurDataGet();
        Assert.Equal(12345, read.GoldNum);
        Assert.Equal(7, read.MainGunId);
        Assert.Equal(new[] { 0, 2 }, read.MercenaryIdArray.ToArray());
        Assert.Equal(5, read.EquipmentsId[3]);
        Assert.Equal(42.5f, read.Exp);
    }
}
