/*
 * Animates a menu laser that grows from its origin along a chain of vertices, one segment at a
 * time, on each fixed step. When a drawn point comes near the star, the star spins instead. After
 * four counted turns the star and the laser reset to a single growing segment.
 */
using Scrpts.UI;
using System;
using UnityEngine;

namespace Scrpts
{
    public class MenuAnimation : MonoBehaviour
    {
        [SerializeField] private Transform star;
        [SerializeField] private Transform[] vertices;
        [SerializeField] private Transform laserTransform;
        [SerializeField] private float speed = 5f;

        private LineRenderer laserRenderer;
        private int verticesCount;
        private float time;
        private Vector3 lastPos;
        private int countOfStarRotation;

        private void Awake()
        {
            laserRenderer = laserTransform.GetComponent<LineRenderer>();
            verticesCount = 1;
        }

        private void FixedUpdate()
        {
            // time is the length of the segment being drawn, growing by speed units per second and
            // reset whenever a vertex is reached.
            time += Time.fixedDeltaTime * speed;
            laserRenderer.positionCount = 1 + verticesCount;
            DrawLaser();
        }

        private void DrawLaser()
        {
            laserRenderer.SetPosition(0, laserTransform.position);

            for (int i = -1; i < verticesCount - 1; i++)
            {
                int nextVertIndex = i + 1;

                // Reads the point stored on an earlier step, since this index is only set later in
                // the loop.
                if (Vector3.Distance(laserRenderer.GetPosition(nextVertIndex + 1), star.transform.position) < .15f)
                {
                    // Spins 125 degrees per second; at a 0.02 s step that is 2.5 degrees a step.
                    star.transform.eulerAngles = new Vector3(star.transform.eulerAngles.x, star.transform.eulerAngles.y, star.transform.eulerAngles.z + Time.fixedDeltaTime * 25 * 5);

                    // One pass counts when z comes within half a fixed step of 30 degrees, which
                    // happens once per turn whatever the start angle.
                    if (Math.Abs(star.transform.eulerAngles.z - 30) <= Time.fixedDeltaTime * 25 * 5 / 2)
                    {
                        countOfStarRotation++;
                    }

                    if (countOfStarRotation == 4)
                    {
                        star.transform.eulerAngles = new Vector3(0, 0, 30);
                        verticesCount = 1;
                        time = 0;
                        countOfStarRotation = 0;
                    }

                    return;
                }

                if (nextVertIndex == verticesCount - 1)
                {
                    // With i at -1 the segment starts at the laser origin, otherwise at the
                    // previous vertex.
                    Vector3 pos = (i >= 0) ? vertices[i].position : laserTransform.position;
                    Vector3 nextVertex = vertices[nextVertIndex].position;
                    Vector3 a = (nextVertex - pos).normalized;

                    Vector3 newPos = pos + a * time;
                    lastPos = newPos;

                    laserRenderer.SetPosition(nextVertIndex + 1, newPos);

                    if (Vector3.Distance(newPos, nextVertex) < .15f)
                    {
                        // Once all vertices are in use, time still resets, so the last segment
                        // regrows from its start.
                        if (verticesCount < vertices.Length)
                        {
                            verticesCount++;
                        }
                        time = 0;
                    }

                    return;
                }

                // Earlier segments are complete and end exactly on their vertices.
                laserRenderer.SetPosition(nextVertIndex + 1, vertices[nextVertIndex].position);
            }
        }
    }
}
