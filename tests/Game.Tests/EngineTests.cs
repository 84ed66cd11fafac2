/*
 * Exercises engine pieces one at a time: bounding-box math, brush tracing, the binary save and
 * load helpers, signed-text checking, region and terrain tests, missile flight, action clean-up,
 * animation data, the download and effect-loading managers and skill-reactive scene objects. Box
 * and BumpedTerrain build shared fixtures, and Internal reaches members the game does not expose.
 * Tests that need game data call HostScope.LoadResources first and BelraVexRoot.Reset in a finally
 * block, so no later test finds bundles still loaded. Tests that write files use unique temp names
 * and delete them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using BelraVex;
using UnityEngine;
using Xunit;

public class EngineTests
{
    [Fact]
    public void AabbGrownByVerticesAndMergedGivesCentreAndExtents()
    {
        // Vertices (1,2,3) and (-1,0,5) give mins (-1,0,3) and maxs (1,2,5), so the centre is
        // their midpoint (0,1,4) and the extents are half the size, (1,1,1); CompleteCenterExts is
        // called before either is read.
        var a = new AABB();
        a.AddVertex(new Vector3(1, 2, 3));
        a.AddVertex(new Vector3(-1, 0, 5));
        a.CompleteCenterExts();
        Assert.Equal(new Vector3(0, 1, 4), a.Center);
        Assert.Equal(new Vector3(1, 1, 1), a.Extents);

        // Merging in (2,-2,0)-(3,0,1) widens the box to (-1,-2,0)-(3,2,5), giving centre (1,0,2.5)
        // and extents (2,2,2.5); Merge must refresh these itself, since no second
        // CompleteCenterExts call follows.
        a.Merge(new AABB(new Vector3(2, -2, 0), new Vector3(3, 0, 1)));
        Assert.Equal(new Vector3(-1, -2, 0), a.Mins);
        Assert.Equal(new Vector3(3, 2, 5), a.Maxs);
        Assert.Equal(new Vector3(1, 0, 2.5f), a.Center);
        Assert.Equal(new Vector3(2, 2, 2.5f), a.Extents);
    }

    // A unit box from (0,0,0) to (2,2,2) as a brush of six outward planes.
    private static CDBrush Box()
    {
        // Each side is an outward normal and a distance along it, so (-1,0,0) with 0 is the face x
        // = 0 and Vector3.right with 2 is the face x = 2.
        var b = new CDBrush();
        b.LstSides.Add(new BelraVex.Plane(Vector3.right, 2));
        b.LstSides.Add(new BelraVex.Plane(new Vector3(-1f, 0f, 0f), 0));
        b.LstSides.Add(new BelraVex.Plane(Vector3.up, 2));
        b.LstSides.Add(new BelraVex.Plane(Vector3.down, 0));
        b.LstSides.Add(new BelraVex.Plane(Vector3.forward, 2));
        b.LstSides.Add(new BelraVex.Plane(new Vector3(0f, 0f, -1f), 0));
        // BoundAABB is set by hand to match the six planes.
        b.BoundAABB = new AABB(Vector3.zero, new Vector3(2, 2, 2));
        return b;
    }

    [Fact]
    public void BrushTraceHitsBoxAtFractionAndMissesBesideIt()
    {
        CDBrush box = Box();
        var ray = new BrushTraceInfo();
        // From x = -2 to x = 4 through the middle: enters the x = 0 face a third of the way.
        ray.Init(new Vector3(-2, 1, 1), new Vector3(6, 0, 0), Vector3.zero, 0, true);
        Assert.True(box.Trace(ray));
        // The fraction is compared to two decimal places, which absorbs float rounding in the
        // plane test.
        Assert.Equal(1f / 3f, ray.Fraction, 2);
        // The hit reports the face it entered through, here the -x face.
        Assert.Equal(new Vector3(-1f, 0f, 0f), ray.ClipPlane.Normal);
        Assert.False(ray.StartSolid);

        // A box of half size 0.5 touches the face when its centre is 0.5 short of it.
        var sweep = new BrushTraceInfo();
        sweep.Init(new Vector3(-2, 1, 1), new Vector3(6, 0, 0), new Vector3(0.5f, 0.5f, 0.5f), 0, false);
        Assert.True(box.Trace(sweep));
        // The centre meets the face at x = -0.5, after 1.5 of the 6 units: a fraction of 0.25.
        Assert.Equal(1.5f / 6f, sweep.Fraction, 2);

        var beside = new BrushTraceInfo();
        // At y = 3 the ray runs above the top face (y = 2), so it never touches the box.
        beside.Init(new Vector3(-2, 3, 1), new Vector3(6, 0, 0), Vector3.zero, 0, true);
        Assert.False(box.Trace(beside));

        var inside = new BrushTraceInfo();
        // It starts at the box centre and ends at (1.1,1,1), still inside, so the whole move is
        // solid and the fraction is 0.
        inside.Init(new Vector3(1, 1, 1), new Vector3(0.1f, 0, 0), Vector3.zero, 0, true);
        Assert.True(box.Trace(inside));
        Assert.True(inside.StartSolid && inside.AllSolid);
        Assert.Equal(0f, inside.Fraction);
    }

    [Fact]
    public void EditBinaryWritesValuesAndReadsThemBack()
    {
        // A GUID in the name keeps concurrent runs from sharing a file.
        string path = Path.Combine(Path.GetTempPath(), "enginetest_" + Guid.NewGuid() + ".bin");
        try
        {
            var w = new UEBinaryFile(Encoding.Unicode);
            Assert.True(w.OpenWrite(path, OPEN_MODE.OPEN_WRITE_CREATE));
            EditSLBinary.SaveString(w, "scene 01");
            // A null string is written and comes back as an empty string.
            EditSLBinary.SaveString(w, null);
            EditSLBinary.SaveBool(w, true);
            EditSLBinary.SaveVector3(w, new Vector3(1.5f, -2, 3));
            EditSLBinary.SaveColor(w, new Color(0.1f, 0.2f, 0.3f, 0.4f));
            // This box has centre (0,1,0) and extents (1,2,1); the loaded box must report both
            // with no CompleteCenterExts call.
            EditSLBinary.SaveAABB(w, new AABB(new Vector3(-1, -1, -1), new Vector3(1, 3, 1)));
            // The brush is written after the plain values, and the reads below follow the same
            // order, since the file holds no tags to seek by.
            Assert.True(Box().Save(w));
            w.Close();

            var r = new UEBinaryFile(Encoding.Unicode);
            Assert.True(r.OpenRead(path));
            Assert.Equal("scene 01", EditSLBinary.LoadString(r));
            Assert.Equal("", EditSLBinary.LoadString(r));
            Assert.True(EditSLBinary.LoadBool(r));
            Assert.Equal(new Vector3(1.5f, -2, 3), EditSLBinary.LoadVector3(r));
            Color c = EditSLBinary.LoadColor(r);
            Assert.Equal(0.3f, c.b);
            Assert.Equal(0.4f, c.a);
            AABB box = EditSLBinary.LoadAABB(r);
            Assert.Equal(new Vector3(0, 1, 0), box.Center);
            Assert.Equal(new Vector3(1, 2, 1), box.Extents);
            var brush = new CDBrush();
            Assert.True(brush.Load(r));
            Assert.Equal(6, brush.LstSides.Count);
            // Index 5 is the last side Box added, so side order survives the round trip.
            Assert.Equal(new Vector3(0f, 0f, -1f), brush.LstSides[5].Normal);
            r.Close();
        }
        finally
        {
            File.Delete(path);
        }
    }

    private static string SignedFile(RSA signer, string data)
    {
        byte[] body = Encoding.UTF8.GetBytes(data);
        // The signature covers only the UTF-8 body; the file then appends SIGN_BEGIN, the Base64
        // signature and SIGN_END, each followed by a newline.
        byte[] sig = signer.SignData(body, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
        string path = Path.Combine(Path.GetTempPath(), "enginetest_" + Guid.NewGuid() + ".txt");
        File.WriteAllText(path, data + UERSA.SIGN_BEGIN + Convert.ToBase64String(sig) + "\n" + UERSA.SIGN_END + "\n");
        return path;
    }

    [Fact]
    public void RsaRefusesAFileWhoseSignatureDoesNotMatch()
    {
        using (RSA key = RSA.Create(1024))
        using (RSA other = RSA.Create(1024))
        {
            // ToXmlString(false) exports the public part only, so the check cannot rely on the
            // private key.
            string publicKey = key.ToXmlString(false);
            string good = SignedFile(key, "zone list\nline 1\n");
            // Same text, but signed by an unrelated key.
            string forged = SignedFile(other, "zone list\nline 1\n");
            string tampered = SignedFile(key, "zone list\nline 1\n");
            // The body changes after signing while the signature stays, so only the text before
            // SIGN_BEGIN can make this fail.
            File.WriteAllText(tampered, File.ReadAllText(tampered).Replace("line 1", "line 2"));
            try
            {
                var rsa = new UERSA();
                Assert.True(rsa.VerifyByText(good, publicKey));
                Assert.False(rsa.VerifyByText(forged, publicKey));
                Assert.False(rsa.VerifyByText(tampered, publicKey));
            }
            finally
            {
                File.Delete(good);
                File.Delete(forged);
                File.Delete(tampered);
            }
        }
    }

    [Fact]
    public void CircleRegionOnFlatMapTakesAPointOnHigherGround()
    {
        // A 2D circle region (both heights 0) of radius 2 around (10, 0, 10): a player 0.5 from
        // its centre on ground 5 high stands in it, one 3 from it does not.
        var region = new UEScnDataRegion();
        region.Position = new Vector3(10, 0, 10);
        region.Radius = 2;
        // On the x-z plane, (10.5,10) is 0.5 from the centre and (13,10) is 3, against a radius of
        // 2; the y of 5 plays no part.
        Assert.True(region.IsPointIn(new Vector3(10.5f, 5, 10)));
        Assert.False(region.IsPointIn(new Vector3(13, 5, 10)));
    }

    // A terrain of 8 x 8 one-unit cells in blocks of 4 (2 x 2 blocks, centred on the origin), flat at
    // height 0 but for one raised vertex at (-2, 2) in the north-west block, loaded as the scene loads
    // its height map.
    private static UETerrain BumpedTerrain()
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // The header fields must be written in the order UETerrain.Load reads them.
        w.Write(1u);
        w.Write(8);
        w.Write(8);
        w.Write(4f);
        w.Write(1f);
        // 8 cells a side need 9 vertices a side, so 81 heights follow, row by row.
        w.Write(9 * 9);
        for (int row = 0; row <= 8; row++)
            for (int col = 0; col <= 8; col++)
                w.Write(col == 2 && row == 2 ? 10f : 0f);
        var fs = new UEBinaryFile(Encoding.Unicode);
        // Opening from a byte array keeps the terrain in memory, with no file to delete.
        Assert.True(fs.OpenRead(ms.ToArray()));
        var terrain = new UETerrain();
        Assert.True(terrain.Load(fs));
        fs.Close();
        return terrain;
    }

    [Fact]
    public void LevelDiagonalRayHitsTheTerrainItCrosses()
    {
        UETerrain terrain = BumpedTerrain();
        // At height 1 from the south-west block to the north-east one, through the north-west block
        // and past the raised vertex (its cells are 5 high where the ray crosses them).
        var trace = new UERayTrace();
        // The ray runs from (-3.8,1,-0.3) to (0.2,1,3.7); flat ground at 0 would stay below it, so
        // a hit can only come from the raised cells near (-2,2), which the ranges on x and z
        // check.
        Assert.True(terrain.RayTraceTerrain(new Vector3(-3.8f, 1f, -0.3f), new Vector3(4f, 0f, 4f), 1.0f, ref trace));
        Assert.InRange(trace.traceRt.hitPos.x, -3f, -1f);
        Assert.InRange(trace.traceRt.hitPos.z, 0f, 3f);

        // The same ray a little higher than the bump passes over it.
        var over = new UERayTrace();
        // At height 11 the ray clears the peak vertex of 10.
        Assert.False(terrain.RayTraceTerrain(new Vector3(-3.8f, 11f, -0.3f), new Vector3(4f, 0f, 4f), 1.0f, ref over));
    }

    [Fact]
    public void MissileFliesInSecondsAndLandsOnTheTarget()
    {
        // Ticks come in seconds (BelraVexRoot.RealTime.DeltaTime). A target 3 m off is reached,
        // each step no longer than the speed allows, and the missile lands on it.
        var move = new UEAttackActionMissibleMove(UEMoveMode.enumMissileMove);
        move.SetMaxFlyTime(10f);
        Vector3 target = new Vector3(0f, 0f, 3f);
        // A 10 s limit and a loop capped at t < 10 give a reachable target time to land.
        move.StartMove(Vector3.zero, target);
        bool done = false;
        float t = 0f;
        while (!done && t < 10f)
        {
            Vector3 before = move.GetPos();
            done = move.TickMove(0.02f, Vector3.zero, target);
            t += 0.02f;
            // Each step may cover at most (5 + 20·t)·0.02 m, plus 0.001 for rounding; flying at
            // that bound, 5t + 10t² = 3 gives t ≈ 0.35 s, about 18 ticks.
            Assert.True((move.GetPos() - before).magnitude <= (5f + 20f * t) * 0.02f + 0.001f);
        }
        Assert.True((move.GetPos() - target).magnitude < 0.01f);
    }

    [Fact]
    public void MissileThatCannotReachItsTargetEndsAtItsMaxFlyTime()
    {
        // The target runs away 50 m a tick. Half a second of a first flight, then a new start:
        // the max fly time counts from the new start.
        var move = new UEAttackActionMissibleMove(UEMoveMode.enumMissileMove);
        move.SetMaxFlyTime(1f);
        // ticks lives outside both loops so the second flight's count survives for the final
        // check.
        int ticks = 0;
        for (int flight = 0; flight < 2; flight++)
        {
            move.StartMove(Vector3.zero, new Vector3(0f, 0f, 10f));
            // TickMove runs inside the loop condition, so the break at ticks == 4 comes after five
            // calls (0.5 s). In the second flight the loop stops on the call that returns true: a
            // 1 s limit from the new start is ten 0.1 s calls, leaving ticks at 9, or 10 at the
            // rounding edge; counting from the first start would end near 5.
            for (ticks = 0; ticks < 30 && !move.TickMove(0.1f, Vector3.zero, new Vector3(0f, 0f, 10f + 50f * ticks)); ticks++)
                if (flight == 0 && ticks == 4)
                    break;
        }
        Assert.InRange(ticks, 9, 10);
    }

    [Fact]
    public void HideActionDestroyedAfterItRanCleansUp()
    {
        // OnDestroy is internal: the bar destroys its parts so (UELogicActionBar.DestroyActComponent).
        var entity = new UEActorEntity();
        // The bar needs a model component on an entity, so one is added to a fresh entity.
        var bar = new UELogicActionBar(new UEActionParam("hide"), entity.AddComponent<UEModel>());
        // The cast asserts the factory returns UEAttachHideAction for AttachVisible.
        var act = (UEAttachHideAction)UEActionBase.CreateActionBase(UEActionType.AttachVisible);
        act.ActionBar = bar;
        // Data is created first, so OnDestroy has something to release and its clearing of
        // ActionData can be seen.
        act.CreateActionData();
        Internal(act, "OnDestroy");
        Assert.Null(act.ActionData);
        Assert.Null(act.ActionBar);
    }

    [Fact]
    public void ModelAnimationEntryNotYetNamedSavesAndLoadsBack()
    {
        var anim = new UEModelAnimation();
        // CreateAnimationData leaves one clip with no name and one entry in its list, which is
        // what the reload is checked against.
        anim.CreateAnimationData();
        string path = Path.Combine(Path.GetTempPath(), "enginetest_" + Guid.NewGuid() + ".bin");
        try
        {
            var w = new UEBinaryFile(Encoding.Unicode);
            Assert.True(w.OpenWrite(path, OPEN_MODE.OPEN_WRITE_CREATE));
            Assert.True(anim.Save(w));
            w.Close();

            var r = new UEBinaryFile(Encoding.Unicode);
            Assert.True(r.OpenRead(path));
            var back = new UEModelAnimation();
            Assert.True(back.Load(r, 11));
            r.Close();
            Assert.Single(back.ClipData);
            // The unnamed clip reads back as an empty string.
            Assert.Equal("", back.ClipData[0].AnimName);
            Assert.Single(back.ClipData[0].AnimList);
        }
        finally
        {
            File.Delete(path);
        }
    }

    // Calls a member the game keeps internal: its callers are all inside the game's assembly.
    private static object Internal(object target, string name, params object[] args)
    {
        // Only non-public instance methods are searched; a wrong name makes GetMethod return null
        // and Invoke throw. Results come back boxed, hence the casts at the call sites.
        return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    [Fact]
    public void ReleasedDownloadsLeaveTheLoadingAndWaitingLists()
    {
        // The download manager works over the loaded resources, which Reset in the finally block
        // releases again.
        HostScope.LoadResources();
        try
        {
            var man = new UEDownLoadingMan();
            Internal(man, "AddLoader", new UELoadParam { Name = "Model.bundle" });
            // Update runs between the two AddLoader calls, so the two names can sit in different
            // lists; releasing both must empty both counts.
            Internal(man, "Update");
            Internal(man, "AddLoader", new UELoadParam { Name = "Texture.bundle" });
            Assert.True((bool)Internal(man, "ReleaseDownLoading", "Model.bundle"));
            Assert.True((bool)Internal(man, "ReleaseDownLoading", "Texture.bundle"));
            Assert.Equal(0, (int)Internal(man, "GetDownLoadingCount"));
            Assert.Equal(0, (int)Internal(man, "GetWaitingCount"));
        }
        finally
        {
            BelraVexRoot.Reset();
        }
    }

    [Fact]
    public void AFinishedDownloadWithNoCallbackFreesItsSlot()
    {
        HostScope.LoadResources();
        try
        {
            var man = new UEDownLoadingMan();
            Internal(man, "AddLoader", new UELoadParam { Name = "Model.bundle" });
            Internal(man, "Update");
            // One 1/30 s frame lets the download finish; the next Update must free its slot though
            // the param has no callback.
            PlayerLoop.RunFrame(1f / 30f);
            Internal(man, "Update");
            Assert.Equal(0, (int)Internal(man, "GetDownLoadingCount"));
        }
        finally
        {
            BelraVexRoot.Reset();
        }
    }

    [Fact]
    public void FailedEffectBundleIsNoLongerTakenAsLoading()
    {
        HostScope.LoadResources();
        try
        {
            UEEffectLoadingMan man = BelraVexRoot.ResMgr.DLCMan.EffectLoadingMan;
            // An effect asks for Model.bundle, and its download ends with nothing loaded.
            Internal(man, "AddLoadingBundle", "Model.bundle");
            // This download is built but never run, so it ends with nothing loaded.
            var failed = new UEDownLoading(new UELoadParam { Name = "Model.bundle" });
            // The handler runs on a new UEEffectLoading over the same manager, whose loading set
            // the assert reads.
            Internal(new UEEffectLoading(man), "OnBundleLoaded", "Model.bundle", failed);
            Assert.False(man.InLoadingBundle("Model.bundle"), "a later request would wait for it for ever");
        }
        finally
        {
            BelraVexRoot.Reset();
        }
    }

    // A scene object loaded over a new object x units east of the origin that plays its animation
    // when a skill reaches it.
    private static UEScnSkillAffectedPlayAniObj SkillAffected(UEScnObject obj, float x)
    {
        var go = new GameObject("Obj");
        go.transform.position = new Vector3(x, 0, 0);
        // The component is added before Load, so the scene object is bound to a GameObject that
        // already carries it.
        var ani = go.AddComponent<UEScnSkillAffectedPlayAniObj>();
        Internal(obj, "Load", go);
        return ani;
    }

    [Fact]
    public void SkillEventPlaysGrassAndBuildingsWithinItsRadius()
    {
        UEScnGrass near = new UEScnGrass(), far = new UEScnGrass();
        UEScnSkillAffectedPlayAniObj nearAni = SkillAffected(near, 3), farAni = SkillAffected(far, 5);
        var grassMan = new UEScnGrassMan();
        // The grass objects reach the event through the manager, under keys 0 and 1; the building
        // takes the event directly below.
        grassMan.Load(new Dictionary<uint, UEScnObject> { { 0, near }, { 1, far } });
        var building = new UEScnDynBuilding();
        UEScnSkillAffectedPlayAniObj buildingAni = SkillAffected(building, 3);

        // A skill of radius 4 lands at the origin.
        var hit = new UEScnSkillAffectedObjParam(4, 1, Vector3.zero);
        grassMan.OnEvent(hit);
        building.OnEvent(hit);
        Assert.True(nearAni._isPlayed, "grass 3 away plays");
        Assert.True(buildingAni._isPlayed, "a building 3 away plays");
        Assert.False(farAni._isPlayed);
    }
}
