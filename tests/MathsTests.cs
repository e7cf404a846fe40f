/*
 * Unit tests that pin down the Graphics and Physics helpers by calling them on small hand-built
 * inputs and checking exact results: hex colour parsing, material blend setup per render mode,
 * figure normals and centres, sphere and ray tests against planes, force and torque steps on a
 * Rigidbody, quaternion and angular velocity conversion, and layer name lookups. Vector and
 * quaternion checks use Unity's == operator inside Assert.True, because that operator tolerates
 * tiny float error where Assert.Equal would compare exactly.
 */
using UnityEngine;
using Xunit;

namespace BraleVia.Tests
{
    public class MathsTests
    {
        /// <summary>
        /// All three are switched on before each render mode change, so the test proves that
        /// ChangeRenderMode turns off every keyword the mode does not use.
        /// </summary>
        private static readonly string[] Keywords = { "_ALPHATEST_ON", "_ALPHABLEND_ON", "_ALPHAPREMULTIPLY_ON" };

        [Fact]
        public void ConvertHexStringToColorReadsHtmlColoursAndFallsBackToWhite()
        {
            Assert.Equal(new Color(1f, 0f, 0f, 1f), Graphics.ConvertHexStringToColor("#FF0000"));
            // The alpha byte 80 hex is 128, and 128 / 255 is about 0.502, which is why alpha is
            // compared to two decimals only.
            Color green = Graphics.ConvertHexStringToColor("#00FF0080");
            Assert.Equal(1f, green.g);
            Assert.Equal(0.5f, green.a, 2);
            // A string that cannot be parsed gives white instead of throwing.
            Assert.Equal(Color.white, Graphics.ConvertHexStringToColor("not a colour"));
        }

        [Theory]
        [InlineData(Graphics.RenderMode.Opaque, 1, 0, 1, null, -1)]
        [InlineData(Graphics.RenderMode.Cutout, 1, 0, 1, "_ALPHATEST_ON", 2450)]
        [InlineData(Graphics.RenderMode.Fade, 5, 10, 0, "_ALPHABLEND_ON", 3000)]
        [InlineData(Graphics.RenderMode.Transparent, 1, 10, 0, "_ALPHAPREMULTIPLY_ON", 3000)]
        public void ChangeRenderModeSetsBlendKeywordsAndQueue(Graphics.RenderMode mode, int source, int destination, int zWrite, string keyword, int queue)
        {
            // The queue starts at an arbitrary value so each expected queue, including -1 for
            // Opaque, proves the call overwrote it.
            Material material = new Material { renderQueue = 1234 };
            foreach (string name in Keywords)
            {
                material.EnableKeyword(name);
            }

            Graphics.ChangeRenderMode(material, mode);

            Assert.Equal(source, material.GetInt("_SrcBlend"));
            Assert.Equal(destination, material.GetInt("_DstBlend"));
            Assert.Equal(zWrite, material.GetInt("_ZWrite"));
            foreach (string name in Keywords)
            {
                // Only the keyword in the data row may stay enabled; a null keyword means all
                // three must end up off.
                Assert.Equal(name == keyword, material.IsKeywordEnabled(name));
            }
            Assert.Equal(queue, material.renderQueue);
        }

        [Fact]
        public void GetNormalAndGetCenterOfAFigure()
        {
            Vector3[] square = { new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 2f), new Vector3(0f, 0f, 2f) };
            Assert.True(Graphics.GetNormal(square) == Vector3.up);
            Assert.True(Graphics.GetCenter(square) == new Vector3(1f, 0f, 1f));

            Vector3[] tilted = { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 1f, 1f) };
            Vector3 normal = Graphics.GetNormal(tilted);
            Assert.True(normal == new Vector3(0f, -1f, 1f).normalized, normal.ToString());

            // Two points cannot span a plane, and the expected result for them is the up vector.
            Assert.True(Graphics.GetNormal(new[] { Vector3.zero, Vector3.one }) == Vector3.up);
        }

        [Fact]
        public void SphereInFrustumKeepsSpheresInsideOrCuttingAPlane()
        {
            Plane[] box =
            {
                new Plane(new Vector3(1f, 0f, 0f), new Vector3(-1f, 0f, 0f)),
                new Plane(new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 0f)),
                new Plane(Vector3.up, new Vector3(0f, -1f, 0f)),
                new Plane(new Vector3(0f, -1f, 0f), Vector3.up),
                new Plane(new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, -1f)),
                new Plane(new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, 1f))
            };

            // With the Plane(normal, point) constructor each normal points into the box and the
            // faces sit at plus or minus one. For the sphere at x = 1.2, the signed distance to
            // the right face is 1 - 1.2 = -0.2, which is above -0.5, so it still cuts the face and
            // is kept. At x = 3 the distance is -2, the whole sphere is outside, and it is
            // rejected.
            Assert.True(Physics.SphereInFrustum(box, Vector3.zero, 0.5f));
            Assert.True(Physics.SphereInFrustum(box, new Vector3(1.2f, 0f, 0f), 0.5f));
            Assert.False(Physics.SphereInFrustum(box, new Vector3(3f, 0f, 0f), 0.5f));
        }

        [Fact]
        public void CheckRayFrustrumGivesTheNearestSideMet()
        {
            // In the order of the engine's frustum planes: left, right, down, up.
            Plane[] sides =
            {
                new Plane(new Vector3(1f, 0f, 0f), new Vector3(-2f, 0f, 0f)),
                new Plane(new Vector3(-1f, 0f, 0f), new Vector3(5f, 0f, 0f)),
                new Plane(Vector3.up, new Vector3(0f, -3f, 0f)),
                new Plane(new Vector3(0f, -1f, 0f), Vector3.up)
            };
            Ray rising = new Ray(new Vector3(-10f, 0.5f, 0f), new Vector3(1f, 0.2f, 0f));
            // Ray normalises its direction, so a step of t along (1, 0.2, 0) covers t * sqrt(1.04)
            // of distance.
            float stretch = (float)System.Math.Sqrt(1.04);

            // With false the expected hit is the left plane x = -2, reached at t = 8, before the
            // right plane at t = 15. With true it is the top plane y = 1, reached sooner at t = (1
            // - 0.5) / 0.2 = 2.5.
            Assert.Equal(8f * stretch, Physics.CheckRayFrustrum(sides, rising, 100f, false), 3);
            Assert.Equal(2.5f * stretch, Physics.CheckRayFrustrum(sides, rising, 100f, true), 3);
            // A ray heading away from every side is expected to return the maximum distance it was
            // given.
            Assert.Equal(100f, Physics.CheckRayFrustrum(sides, new Ray(new Vector3(-10f, 0f, 0f), new Vector3(-1f, 0f, 0f)), 100f, true));
        }

        [Fact]
        public void ApplyForceToReachVelocityReachesItInOneStep()
        {
            Rigidbody body = new Rigidbody { mass = 2f };
            // The force factor mass / fixedDeltaTime is what lets the expected velocity be reached
            // in a single call.
            Physics.ApplyForceToReachVelocity(body, new Vector3(3f, 0f, 4f), body.mass / Time.fixedDeltaTime);
            Assert.True(body.velocity == new Vector3(3f, 0f, 4f), body.velocity.ToString());

            // A call at the target already reached, one toward zero and one with zero force are
            // all expected to leave the velocity at (3, 0, 4).
            Physics.ApplyForceToReachVelocity(body, new Vector3(3f, 0f, 4f), body.mass / Time.fixedDeltaTime);
            Physics.ApplyForceToReachVelocity(body, Vector3.zero, 100f);
            Physics.ApplyForceToReachVelocity(body, new Vector3(1f, 0f, 0f), 0f);
            Assert.True(body.velocity == new Vector3(3f, 0f, 4f), body.velocity.ToString());
        }

        [Fact]
        public void ApplyTorqueToReachRPSSpinsAboutTheAxis()
        {
            Rigidbody body = new Rigidbody();
            Physics.ApplyTorqueToReachRPS(body, Quaternion.AngleAxis(90f, Vector3.up), 2f);
            // Two revolutions per second is 2 * 2π, about 12.57 rad/s, and the cap must allow at
            // least that.
            Assert.True(body.maxAngularVelocity >= 2f * 2f * Mathf.PI);
            Assert.True(body.angularVelocity.normalized == Vector3.up, body.angularVelocity.ToString());

            Rigidbody still = new Rigidbody();
            // A zero fourth argument is expected to leave the body still.
            Physics.ApplyTorqueToReachRPS(still, Quaternion.AngleAxis(90f, Vector3.up), 2f, 0f);
            Assert.True(still.angularVelocity == Vector3.zero);
        }

        [Fact]
        public void QuaternionAndAngularVelocityConvertBothWays()
        {
            Vector3 angular = Physics.QuaternionToAngularVelocity(Quaternion.AngleAxis(90f, Vector3.up));
            // Ninety degrees about up is π / 2 radians on the y axis.
            Assert.True(angular == new Vector3(0f, Mathf.PI / 2f, 0f), angular.ToString());

            Physics.AngularVelocityToQuaternion(angular).ToAngleAxis(out float angle, out Vector3 axis);
            Assert.Equal(90f, angle, 3);
            Assert.True(axis == Vector3.up);
        }

        [Fact]
        public void LayersByNameAndMask()
        {
            Assert.Equal(new[] { "Default", "TransparentFX", "Ignore Raycast", "Water", "UI" }, Physics.GetLayersNames());
            // Water is built-in layer 4 and UI is layer 5, so the mask is 16 + 32 = 48. An empty
            // list gives -1, which has every bit set.
            Assert.Equal(48, Physics.GetLayersMaskValue(new[] { "Water", "UI" }));
            Assert.Equal(-1, Physics.GetLayersMaskValue(new string[0]));
            Assert.True(Physics.GetLayerNameExist("Water"));
            Assert.False(Physics.GetLayerNameExist("Enemies"));
        }
    }
}
