/*
 * Tests the library parts that read or change the engine's static state: cubes in the scene, the
 * frame rate settings, random numbers, the active scene and files under the persistent data
 * folder. Objects made by one test stay in the live list for the rest of the run. Tests that look
 * objects up therefore pick out new ones by difference or by a tag of their own. The file test
 * swaps standard error to catch the warning written by a failed load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using Xunit;

namespace BraleVia.Tests
{
    /// <summary>
    /// The jobs that touch the stand-in's static state (scene objects, Application, Random, scenes), in one class so that they run one at a time.
    /// </summary>
    public class EngineStateTests
    {
        /// <summary>
        /// CreatePrimitive gives a localScale of one, so each cube's renderer and collider boxes
        /// reach half a unit from its position on every axis.
        /// </summary>
        private static GameObject Cube(Vector3 position, string tag = "Untagged")
        {
            GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.transform.position = position;
            cube.tag = tag;
            return cube;
        }

        private static GameObject[] Untagged() => GameObject.FindGameObjectsWithTag("Untagged");

        [Fact]
        public void CalculateOrthoCameraSizeFramesAllCollidersByWidthOrHeight()
        {
            var wide = new List<Collider> { Cube(new Vector3(-3f, 0f, 0f)).GetComponent<Collider>(), Cube(new Vector3(3f, 0f, 2f)).GetComponent<Collider>() };
            // The two unit cubes span 7 by 1 by 3. The expected bounds are one more on each axis,
            // (8, 2, 4).
            var (position, size, bounds) = General.CalculateOrthoCameraSize(wide, new Vector3(0f, 0f, 1f), 9f, 16f, 1f);
            Assert.True(bounds.size == new Vector3(8f, 2f, 4f), bounds.size.ToString());
            Assert.True(position == new Vector3(0f, 0f, -9f), position.ToString());
            // The expected size fits the framed width scaled by 9/16 and halved, 8 × 9 ÷ 16 ÷ 2 =
            // 2.25. That is larger than the height's 2 ÷ 2 = 1.
            Assert.Equal(2.25f, size, 4);

            var tall = new List<Collider> { Cube(new Vector3(0f, -3f, 0f)).GetComponent<Collider>(), Cube(new Vector3(0f, 3f, 0f)).GetComponent<Collider>() };
            // Stacked on y, the frame is 2 wide and 8 high, so height wins: 8 ÷ 2 = 4, against 2 ×
            // 9 ÷ 16 ÷ 2 = 0.5625.
            Assert.Equal(4f, General.CalculateOrthoCameraSize(tall, new Vector3(0f, 0f, 1f), 9f, 16f, 1f).size, 4);
        }

        [Fact]
        public void ForceFPSSetsTheFrameRateOnlyForAPositiveValue()
        {
            // The starting values differ from what ForceFPS writes, so the test can see that a
            // zero request leaves both settings unchanged.
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 1;
            Assert.False(General.ForceFPS(0));
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(1, QualitySettings.vSyncCount);

            Assert.True(General.ForceFPS(60));
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(0, QualitySettings.vSyncCount);
        }

        [Fact]
        public void RandomValuesStayWithinTheirEndsAndReachThem()
        {
            Assert.True(General.RandomBoolean(1));
            Assert.False(General.RandomBoolean(0));

            var ints = new HashSet<int>();
            var elements = new List<object> { "a", "b", "c" };
            var picks = new HashSet<object>();
            for (int i = 0; i < 200; i++)
            {
                Assert.InRange(General.RandomRange(-1.5f, 2.5f), -1.5f, 2.5f);
                // Over 200 draws both 1 and 2 must appear. So the int form is expected to include
                // its upper end, unlike Random.Range(int, int), which leaves max out.
                ints.Add(General.RandomRange(1, 2));
                picks.Add(General.RandomFromList(elements));
            }
            Assert.True(ints.SetEquals(new[] { 1, 2 }), string.Join(",", ints));
            Assert.True(picks.SetEquals(elements));
        }

        [Fact]
        public void CreateSimplePrimitivePutsASetUpObjectInTheScene()
        {
            // The parent gets its own tag so it is not counted among the untagged objects the call
            // adds.
            Transform parent = Cube(Vector3.zero, "Parent").transform;
            Quaternion rotation = Quaternion.AngleAxis(45f, Vector3.up);
            GameObject[] before = Untagged();
            // With both flags true, the test expects premultiplied-alpha blending (One,
            // OneMinusSrcAlpha), no depth writes, the transparent queue 3000, no shadows and a
            // disabled collider.
            Graphics.CreateSimplePrimitive(PrimitiveType.Cube, new Vector3(1f, 2f, 3f), rotation, 2f, new Color(1f, 0f, 0f, 0.5f), true, true, 0f, parent);
            // The difference against the objects that existed before the call isolates the one it
            // made. Single throws if it made none or several.
            Transform created = Untagged().Except(before).Single().transform;
            Renderer renderer = created.GetComponent<Renderer>();
            Material material = renderer.material;

            Assert.True(created.position == new Vector3(1f, 2f, 3f));
            Assert.True(created.localScale == new Vector3(2f, 2f, 2f));
            Assert.Equal(rotation, created.rotation);
            Assert.Same(parent, created.parent);
            Assert.Equal(new Color(1f, 0f, 0f, 0.5f), material.color);
            Assert.Equal((int)BlendMode.One, material.GetInt("_SrcBlend"));
            Assert.Equal((int)BlendMode.OneMinusSrcAlpha, material.GetInt("_DstBlend"));
            Assert.Equal(0, material.GetInt("_ZWrite"));
            Assert.True(material.IsKeywordEnabled("_ALPHAPREMULTIPLY_ON"));
            Assert.False(material.IsKeywordEnabled("_ALPHABLEND_ON"));
            Assert.Equal(3000, material.renderQueue);
            Assert.Equal(ShadowCastingMode.Off, renderer.shadowCastingMode);
            Assert.False(renderer.receiveShadows);
            Assert.False(created.GetComponent<Collider>().enabled);

            before = Untagged();
            Graphics.CreateSimplePrimitive(PrimitiveType.Sphere, Vector3.zero, Quaternion.identity, 1f, new Color(0f, 0f, 1f, 1f), false, false, 0f);
            GameObject opaque = Untagged().Except(before).Single();
            Renderer opaqueRenderer = opaque.GetComponent<Renderer>();
            Material fresh = new Material();
            // Comparing with a new Material checks that the opaque call leaves the render queue
            // and blend values at their defaults.
            Assert.Equal(fresh.renderQueue, opaqueRenderer.material.renderQueue);
            Assert.Equal(fresh.GetInt("_SrcBlend"), opaqueRenderer.material.GetInt("_SrcBlend"));
            Assert.False(opaqueRenderer.material.IsKeywordEnabled("_ALPHAPREMULTIPLY_ON"));
            Assert.Equal(ShadowCastingMode.On, opaqueRenderer.shadowCastingMode);
            Assert.True(opaque.GetComponent<Collider>().enabled);

            before = Untagged();
            // With a nonzero last float, no new untagged object is expected to remain live.
            Graphics.CreateSimplePrimitive(PrimitiveType.Quad, Vector3.zero, Quaternion.identity, 1f, Color.white, false, false, 1f);
            Assert.Empty(Untagged().Except(before));
        }

        [Fact]
        public void GetNearestObjectFindsTheNearestWithTheTag()
        {
            // The Enemy cubes sit at distances 5, 2 and 4 from the origin, so the one at 2 is
            // expected. The Ally at 0.5 is nearer but has the wrong tag.
            Cube(new Vector3(5f, 0f, 0f), "Enemy");
            GameObject nearest = Cube(new Vector3(0f, 2f, 0f), "Enemy");
            Cube(new Vector3(-4f, 0f, 0f), "Enemy");
            Cube(new Vector3(0f, 0.5f, 0f), "Ally");

            Assert.Same(nearest.transform, Graphics.GetNearestObject(Vector3.zero, "Enemy"));
            Assert.Null(Graphics.GetNearestObject(Vector3.zero, "Nobody"));
        }

        [Fact]
        public void GetFullBoundsHoldsEveryRenderer()
        {
            var renderers = new List<Renderer> { Cube(new Vector3(-2f, 0f, 0f)).GetComponent<Renderer>(), Cube(new Vector3(3f, 1f, 0f)).GetComponent<Renderer>() };
            Bounds bounds = Physics.GetFullBounds(renderers);
            // Each renderer's box is a unit cube at its position. So min is (-2, 0, 0) less 0.5 on
            // each axis, and max is (3, 1, 0) plus 0.5.
            Assert.True(bounds.min == new Vector3(-2.5f, -0.5f, -0.5f), bounds.min.ToString());
            Assert.True(bounds.max == new Vector3(3.5f, 1.5f, 0.5f), bounds.max.ToString());

            // Null and an empty list must both give a box of zero size.
            Assert.True(Physics.GetFullBounds(null).size == Vector3.zero);
            Assert.True(Physics.GetFullBounds(new List<Renderer>()).size == Vector3.zero);
        }

        [Fact]
        public void LoadSceneAsynchronouslyMakesTheSceneActive()
        {
            // Stepping the coroutine through lets the scene load finish, after which the named
            // scene is expected to be active.
            CoroutineAndFeedTests.Step(General.LoadSceneAsynchronously("Level2", 0.5f));
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void FilesAreSavedLoadedAndDeletedInTheDataFolder()
        {
            Assert.True(IO.SaveFile("save.txt", "level 3"));
            Assert.True(IO.LoadFile("save.txt", out string contents));
            Assert.Equal("level 3", contents);
            Assert.True(IO.DeleteFile("save.txt"));
            // The file is looked for under Application.persistentDataPath, where the helpers are
            // expected to write it.
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "save.txt")));

            TextWriter standardError = Console.Error;
            StringWriter warnings = new StringWriter();
            // Debug.LogWarning writes to Console.Error, so redirecting it captures the failed
            // load's warning. The finally block restores the real stream even if the assertion
            // throws.
            Console.SetError(warnings);
            try
            {
                Assert.False(IO.LoadFile("save.txt", out contents));
            }
            finally
            {
                Console.SetError(standardError);
            }
            // A failed load is expected to set contents to the empty string rather than leave it
            // null.
            Assert.Equal("", contents);
            Assert.Contains("Failed to LOAD", warnings.ToString());
        }
    }
}
