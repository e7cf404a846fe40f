/*
 * Parses HTML colour strings, spawns configured primitive objects, finds the nearest tagged
 * object, switches a material's blend settings among four modes, and fits a plane normal to a set
 * of points. The methods are independent except in two places. GetNormal calls GetCenter for the
 * centroid it measures every point from. The translucent branch of CreateSimplePrimitive writes
 * the same material values as ChangeRenderMode with RenderMode.Transparent.
 */
using UnityEngine;

namespace BraleVia
{
    public static class Graphics
    {
        /// <summary>
        /// Returns a color depending on a HTML color string.
        /// </summary>
        /// <param name="htmlValue">Hex color string.</param>
        /// <returns>Color</returns>
        public static Color ConvertHexStringToColor(string htmlValue)
        {
            Color htmlColor;
            // Any string the parser rejects falls back to opaque white rather than failing, so a
            // caller cannot tell a bad string from a real white.
            if (ColorUtility.TryParseHtmlString(htmlValue, out htmlColor))
            {
                return htmlColor;
            }
            else
            {
                return Color.white;
            }
        }

        /// <summary>
        /// Creates a simple primitive with no bounciness and modify some atributes.
        /// </summary>
        /// <param name="type">Shape of the primitive.</param>
        /// <param name="position">Position of the primitive.</param>
        /// <param name="rotation">Rotation of the primitive.</param>
        /// <param name="scale">X and Y scale.</param>
        /// <param name="color">Color of the primitive.</param>
        /// <param name="disableCollider">Disables the collider if true.</param>
        /// <param name="disableShadows">Disables the shadows if true.</param>
        /// <param name="destroyAfter">Set time in seconds to destroy the primitive. 0 = Never.</param>
        /// <param name="parent">If you want the primitive to have a transform parent after the creation.</param>
        public static void CreateSimplePrimitive(PrimitiveType type, Vector3 position, Quaternion rotation, float scale, Color color, bool disableCollider, bool disableShadows, float destroyAfter, Transform parent = null)
        {
            // The new object is not returned to the caller, and the single scale value is applied
            // to all three axes.
            Transform tempTransform = GameObject.CreatePrimitive(type).transform;
            tempTransform.position = position;
            tempTransform.localScale = Vector3.one * scale;
            tempTransform.rotation = rotation;
            // Reading Renderer.material gives this renderer its own material instance, so the
            // colour and blend changes below affect only this primitive.
            Material material = tempTransform.GetComponent<Renderer>().material;
            material.color = color;

            // Any alpha other than exactly 1 switches to premultiplied-alpha blending, with depth
            // writes off and the transparent queue, so the colour's alpha actually shows.
            if (color.a != 1)
            {
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
            }

            if (disableShadows)
            {
                tempTransform.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                tempTransform.GetComponent<Renderer>().receiveShadows = false;
            }

            // Assigning enabled keeps the collider component on the object, so it can be switched
            // back on later.
            tempTransform.GetComponent<Collider>().enabled = !disableCollider;
            // Setting parent after placement keeps the world position and rotation just assigned.
            // A null parent leaves the object at the scene root.
            tempTransform.parent = parent;


            // Zero or a negative time leaves the object alive; any positive value has Unity
            // destroy it that many seconds later.
            if (destroyAfter > 0)
            {
                UnityEngine.GameObject.Destroy(tempTransform.gameObject, destroyAfter);
            }
        }

        /// <summary>
        /// Returns the nearest object with a tag from a point.
        /// </summary>
        /// <param name="position">Point to check from.</param>
        /// <param name="tag">Tag to search for.</param>
        /// <returns>Transform</returns>
        public static Transform GetNearestObject(Vector3 position, string tag)
        {
            // Unity throws here if the tag is not defined in the project.
            GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);
            if (gos != null && gos.Length > 0)
            {
                GameObject closest = null;
                // Starting at 999999 means objects that far or farther are never picked; if every
                // object is, closest stays null and null is returned. Example: objects at
                // distances 5 and 3 leave the one at 3. On a tie, the strict comparison keeps the
                // first one found.
                float distance = 999999f;
                foreach (GameObject go in gos)
                {
                    float curDistance = Vector3.Distance(position, go.transform.position);
                    if (curDistance < distance)
                    {
                        closest = go;
                        distance = curDistance;
                    }
                }
                if (closest)
                {
                    return closest.transform;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// The four blend setups that ChangeRenderMode can apply to a material.
        /// </summary>
        public enum RenderMode
        {
            Opaque,
            Cutout,
            Fade,
            Transparent
        }

        /// <summary>
        /// Writes blend factors, depth write, shader keywords and render queue together for the
        /// chosen mode. A value outside the four enum members matches no case and leaves the
        /// material unchanged.
        /// </summary>
        public static void ChangeRenderMode(Material standardShaderMaterial, RenderMode blendMode)
        {
            switch (blendMode)
            {
                case RenderMode.Opaque:
                    standardShaderMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    standardShaderMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                    standardShaderMaterial.SetInt("_ZWrite", 1);
                    standardShaderMaterial.DisableKeyword("_ALPHATEST_ON");
                    standardShaderMaterial.DisableKeyword("_ALPHABLEND_ON");
                    standardShaderMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    // A queue of -1 makes the material use its shader's own queue instead of a
                    // fixed one.
                    standardShaderMaterial.renderQueue = -1;
                    break;

                case RenderMode.Cutout:
                    standardShaderMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    standardShaderMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                    standardShaderMaterial.SetInt("_ZWrite", 1);
                    // Cutout keeps opaque blending and depth writes, and relies on the alpha-test
                    // keyword instead of blending.
                    standardShaderMaterial.EnableKeyword("_ALPHATEST_ON");
                    standardShaderMaterial.DisableKeyword("_ALPHABLEND_ON");
                    standardShaderMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    standardShaderMaterial.renderQueue = (int)UnityEngine.Rendering.RenderQueue.AlphaTest;
                    break;

                case RenderMode.Fade:
                    // Fade scales the source colour by its alpha, so the whole surface fades.
                    // Transparent below adds the source unscaled (premultiplied), so alpha only
                    // reduces what lies behind it.
                    standardShaderMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                    standardShaderMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    standardShaderMaterial.SetInt("_ZWrite", 0);
                    standardShaderMaterial.DisableKeyword("_ALPHATEST_ON");
                    standardShaderMaterial.EnableKeyword("_ALPHABLEND_ON");
                    standardShaderMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    standardShaderMaterial.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
                    break;

                case RenderMode.Transparent:
                    standardShaderMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    standardShaderMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    standardShaderMaterial.SetInt("_ZWrite", 0);
                    standardShaderMaterial.DisableKeyword("_ALPHATEST_ON");
                    standardShaderMaterial.DisableKeyword("_ALPHABLEND_ON");
                    standardShaderMaterial.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                    standardShaderMaterial.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
                    break;
            }
        }


        //https://stackoverflow.com/questions/22967117/find-the-normal-vector-of-a-polygon-in-3d-space
        /// <summary>
        /// Get Normal of a series of <paramref name="Vector3"/>s.
        /// </summary>
        /// <param name="points">Points of the figure</param>
        /// <returns><paramref name="Vector3"/> representing the Normal of a figure</returns>
        public static Vector3 GetNormal(Vector3[] points)
        {
            // Fewer than three points cannot span a plane, so up is returned as a default.
            if (points.Length < 3)
            {
                return Vector3.up;
            }
            Vector3 center = GetCenter(points);
            float xx = 0.0f;
            float xy = 0.0f;
            float xz = 0.0f;
            float yy = 0.0f;
            float yz = 0.0f;
            float zz = 0.0f;
            // Accumulates the covariance entries of the points about their centroid; the normal is
            // the direction in which the points vary least.
            for (int i = 0; i < points.Length; i++)
            {

                Vector3 r = points[i] - center;
                xx += r.x * r.x;
                xy += r.x * r.y;
                xz += r.x * r.z;
                yy += r.y * r.y;
                yz += r.y * r.z;
                zz += r.z * r.z;
            }

            // Each det is the determinant of the 2x2 block that leaves out one axis. The branch
            // with the largest one solves for the normal with that axis component set to the
            // determinant, and ties fall through to the later branch.
            float det_x = yy * zz - yz * yz;
            float det_y = xx * zz - xz * xz;
            float det_z = xx * yy - xy * xy;

            // Example: points (0,0,0), (1,0,0) and (0,0,1) give xx = zz = 2/3, xz = -1/3 and the
            // rest 0. That makes det_x = det_z = 0 and det_y = 1/3, so the second branch returns
            // (0, 1/3, 0), normalised to (0,1,0).
            if (det_x > det_y && det_x > det_z)
            {
                return new Vector3(det_x, xz * yz - xy * zz, xy * yz - xz * yy).normalized;
            }
            if (det_y > det_z)
            {
                return new Vector3(xz * yz - xy * zz, det_y, xy * xz - yz * xx).normalized;
            }

            // Collinear or coincident points make all three determinants zero, so this returns the
            // zero vector. The sign follows the chosen axis being positive, not the winding order
            // of the points.
            return new Vector3(xy * yz - xz * yy, xy * xz - yz * xx, det_z).normalized;
        }
        /// <summary>
        /// Gets the centroid of a series of points.
        /// </summary>
        /// <param name="points">Points to calculate Centroid</param>
        /// <returns><paramref name="Vector3"/>representing the centroid of a figure</returns>
        public static Vector3 GetCenter(Vector3[] points)
        {
            Vector3 center = Vector3.zero;
            for (int i = 0; i < points.Length; i++)
            {
                // Each point is divided by the count before adding, so an empty array skips the
                // loop and returns zero. For example, (0,0,0) and (2,0,0) add 0 and (1,0,0).
                center += points[i] / points.Length;
            }
            return center;
        }

    }
}
