/*
 * Steers a computer-controlled player by keeping an ordered list of destinations, asking the
 * Seeker for a path to the first one, and exposing the next point to aim at through
 * GetCurrentDestination. ChooseDestinations fills the list with a zone point, two wandering points
 * and a second zone point. Raycasts along the heading and both diagonals can replace the current
 * destination with a point on a trail whose OwnerID is 1, and this hunting mode lasts until that
 * point is reached. Finished paths arrive through OnPathComplete.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class IA : MonoBehaviour
{
    /// <summary>
    /// Destinations in visiting order; index 0 is the current target and is removed once the player
    /// comes within 2 units of it.
    /// </summary>
    List<Vector3> _waypoints = new List<Vector3>();
    /// <summary>
    /// Corner points of the Seeker's path toward _waypoints[0], used from the front as each one is
    /// reached.
    /// </summary>
    List<Vector3> _waypointsPath = new List<Vector3>();

    /// <summary>
    /// Minimum (x) and maximum (y) size of each random offset, used by both the wandering and the
    /// avoidance picks.
    /// </summary>
    Vector2 _wanderDistance = new Vector2(3f, 15f);

    private Player _player;
    private Zone _zone;

    public GameObject Dot;
    List<GameObject> dots = new List<GameObject>();
    public Seeker Seeker;

    /// <summary>
    /// Last point chosen by Update, returned by GetCurrentDestination.
    /// </summary>
    Vector3 _pointToReach = Vector3.zero;

    float _stopDetectionUntil = 0f;

    /// <summary>
    /// True once a trail point has replaced the current destination; while set, the forward ray
    /// cannot retarget and the diagonal scans are skipped.
    /// </summary>
    bool _hunting = false;
    /// <summary>
    /// Set when a Seeker request starts and cleared in OnPathComplete, so that the no-path branch
    /// of Update does not send a new request every frame.
    /// </summary>
    bool _computingPath = false;
    // Start is called before the first frame update
    void Start()
    {
        // Both lookups must succeed here, because Update and ChooseRandomZoneDest use _player and
        // _zone without null checks.
        _player = GetComponent<Player>();
        _zone = _player.Zone.GetComponent<Zone>();
    }

    private void FindPath(Vector3 destination, bool forceBlock = true)
    {
        _computingPath = true;
        // StartPath returns at once; the finished path comes back later through OnPathComplete,
        // which replaces _waypointsPath.
        var squarePath = Seeker.StartPath(transform.position, destination, OnPathComplete);

        forceBlock = false;

        if (forceBlock)
        {
            squarePath.BlockUntilCalculated();
            _waypointsPath = squarePath.vectorPath;

            _computingPath = false;
        }
    }

    private void OnPathComplete(Path p)
    {
        // The request is over either way; the path is replaced only on success.
        _computingPath = false;
        if (p.error)
        {
        }
        else
        {
            _waypointsPath = p.vectorPath;
        }
    }


    // Update is called once per frame
    void Update()
    {

        // Players not flagged IsIA keep the component but skip all steering.
        if (!_player.IsIA)
            return;

        if (_waypoints.Count <= 0)
        {
            // ChooseDestinations always adds four entries, so _waypoints[0] is valid for the rest
            // of this frame.
            ChooseDestinations();
        }

        // The buffer holds at most five hits, so further colliders on the forward ray are ignored.
        RaycastHit2D[] hit = new RaycastHit2D[5];


        // TransformDirection(Vector3.up) is the player's heading, so this ray probes 10 units
        // straight ahead.
        int nbHits = Physics2D.RaycastNonAlloc(transform.position, transform.TransformDirection(Vector3.up), hit, 10);
        for (int i = 0; i < nbHits; i++)
        {
            var ray = hit[i];

            // Only the first trail collider in the results counts: the break below runs whether or
            // not that collider starts a hunt, including when the trail is the player's own.
            if (ray.collider.tag == "TrailCollider")
            {
                TrailCollider tCol = ray.collider.GetComponent<TrailCollider>();
                if (tCol.OwnerID != _player.OwnerID)
                {
                    // Example: a trail with OwnerID 1 hit at (4, 10) while not hunting makes (4,
                    // 10) the current destination and requests a path to it.
                    if (tCol.OwnerID == 1 && !_hunting)
                    {
                        _waypoints[0] = ray.point;
                        FindPath(_waypoints[0]);
                        _hunting = true;
                    }
                }
                break;
            }
        }

        // This block is skipped if the forward ray has just started a hunt. Every OwnerID 1 trail
        // hit on the two 15-unit diagonal rays, which point 45 degrees to each side of the
        // heading, retargets the player, so the last such hit wins.
        if (!_hunting)
        {
            hit = Physics2D.RaycastAll(transform.position, transform.TransformDirection(Vector3.right + Vector3.up), 15f);

            foreach (RaycastHit2D ray in hit)
            {
                if (ray.collider.CompareTag("TrailCollider"))
                {
                    TrailCollider tCol = ray.collider.GetComponent<TrailCollider>();

                    if (tCol.OwnerID == 1)
                    {
                        _waypoints[0] = ray.point;
                        FindPath(_waypoints[0]);
                        _hunting = true;
                    }
                }
            }

            hit = Physics2D.RaycastAll(transform.position, transform.TransformDirection(-Vector3.right + Vector3.up), 15f);
            foreach (RaycastHit2D ray in hit)
            {
                if (ray.collider.CompareTag("TrailCollider"))
                {
                    TrailCollider tCol = ray.collider.GetComponent<TrailCollider>();

                    if (tCol.OwnerID == 1)
                    {
                        _waypoints[0] = ray.point;
                        FindPath(_waypoints[0]);
                        _hunting = true;
                    }
                }
            }
        }

        // With no path yet, the player aims straight at the waypoint and requests a path, unless a
        // request is already pending.
        if (_waypointsPath.Count <= 0)
        {
            if (!_computingPath)
                FindPath(_waypoints[0], true);
            _pointToReach = _waypoints[0];
        }
        else
        {
            // Path corners are followed in order; a corner within 2 units is dropped, so the next
            // frame aims at the following one.
            _pointToReach = _waypointsPath[0];
            if (Vector2.Distance(_waypointsPath[0], transform.position) <= 2)
                _waypointsPath.Remove(_waypointsPath[0]);
        }

        // Distances are measured in 2D, so z is ignored. Reaching the waypoint also ends any hunt
        // and discards its path, so the next waypoint gets a fresh request; removing the last
        // waypoint makes the next Update choose a new set.
        if (Vector2.Distance(_waypoints[0], transform.position) <= 2)
        {
            _waypoints.Remove(_waypoints[0]);
            _waypointsPath.Clear();
            _hunting = false;
        }
    }

    public Vector3 GetCurrentDestination()
    {
        return _pointToReach;
    }

    public void ChooseDestinations()
    {
        _waypoints.Clear();

        Vector2 zDest = ChooseRandomZoneDest();
        Vector2 zDest2 = ChooseRandomZoneDest();


        Vector2 wDest1 = ChooseRandomWorldDest(zDest, 0, 0);
        Vector2 wDest2 = ChooseRandomWorldDest(wDest1, 0, 0);

        // The route starts at a zone point, wanders out through two chained random offsets, and
        // ends at another zone point.
        _waypoints.Add(zDest);
        _waypoints.Add(wDest1);
        _waypoints.Add(wDest2);
        _waypoints.Add(zDest2);

        // Clearing the path drops corners that led toward the previous first waypoint.
        _waypointsPath.Clear();
    }

    private Vector2 ChooseRandomZoneDest()
    {
        // Picks a random zone point; if the zone is empty, falls back to a point up to 5 units
        // from the player on each axis, in a random quadrant.
        List<Vector2> zonePoints = _zone.GetPoints();

        if (zonePoints.Count <= 0)
        {
            // The int overload of Random.Range(0, 2) returns 0 or 1, so each sign has a 50%
            // chance.
            int xS = Random.Range(0, 2) == 1 ? -1 : 1;
            int yS = Random.Range(0, 2) == 1 ? -1 : 1;

            return new Vector3(transform.position.x + Random.Range(0f, 5f) * xS, transform.position.y + Random.Range(0f, 5f) * yS);
        }

        // The int overload excludes the upper bound, so the index always stays inside zonePoints.
        int randomPos = Random.Range(0, zonePoints.Count);

        return zonePoints[randomPos];
    }



    /// <summary>
    /// Offsets origPoint by 3 to 15 units on each axis with a random sign; a nonzero forceXdir or
    /// forceYdir replaces that sign and is used as the multiplier as given. Example: origin (2, 2),
    /// signs +1 and -1 and draws of 10 and 4 give (12, -2).
    /// </summary>
    private Vector2 ChooseRandomWorldDest(Vector2 origPoint, int forceXdir = 0, int forceYdir = 0)
    {
        int randomX = Random.Range(0, 2) == 1 ? 1 : -1;
        int randomY = Random.Range(0, 2) == 1 ? -1 : 1;

        if (forceXdir != 0)
            randomX = forceXdir;
        if (forceYdir != 0)
            randomY = forceYdir;

        var newX = origPoint.x + Random.Range(_wanderDistance.x, _wanderDistance.y) * randomX;
        var newY = origPoint.y + Random.Range(_wanderDistance.x, _wanderDistance.y) * randomY;
        Vector3 target = new Vector3(newX, newY, 0);
        return target;
    }
    /// <summary>
    /// Builds a two-point escape route from 3D raycasts 50 units along both forward diagonals: a
    /// point 3 to 15 units from the player, then a random zone point. It also sets
    /// _stopDetectionUntil a quarter second ahead and clears the current path.
    /// </summary>
    private List<Vector3> ChooseAvoidingPath()
    {
        List<Vector3> dests = new List<Vector3>();
        //Test avoid trail
        Vector2 avoidTrail = Vector2.zero;
        RaycastHit[] rightRay = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.right + Vector3.up), 50);
        RaycastHit[] leftRay = Physics.RaycastAll(transform.position, transform.TransformDirection(-Vector3.right + Vector3.up), 50);

        //idealement on choisirait de viser le bord le plus loin de la trainée mais pas ouf à faire
        bool trailInTheWayDone = false;
        // When both diagonals hit anything at all, the escape point lies straight behind the
        // heading.
        if (rightRay.Length > 0 && leftRay.Length > 0)
        {
            avoidTrail = transform.TransformDirection(-Vector3.up * Random.Range(_wanderDistance.x, _wanderDistance.y));
        }
        else
        {
            // Only the first right-diagonal hit is examined; if it is the player's own trail, the
            // escape point goes to the local left.
            foreach (var r in rightRay)
            {
                if (r.collider.CompareTag("TrailCollider"))
                {
                    TrailCollider tCol = r.collider.GetComponent<TrailCollider>();

                    if (tCol.OwnerID == _player.OwnerID)
                    {
                        avoidTrail = transform.TransformDirection(-Vector3.right * Random.Range(_wanderDistance.x, _wanderDistance.y));
                        trailInTheWayDone = true;
                    }
                }
                break;
            }
            if (!trailInTheWayDone)
            {
                // Any own-trail hit on the left diagonal sends the escape point to the local
                // right.
                foreach (var r in leftRay)
                {
                    if (r.collider.CompareTag("TrailCollider"))
                    {
                        TrailCollider tCol = r.collider.GetComponent<TrailCollider>();

                        if (tCol.OwnerID == _player.OwnerID)
                        {
                            avoidTrail = transform.TransformDirection(Vector3.right * Random.Range(_wanderDistance.x, _wanderDistance.y));
                            trailInTheWayDone = true;
                        }
                    }
                }
            }
            // With no own trail found on either side, the escape point falls back to straight
            // behind the heading.
            if (!trailInTheWayDone)
            {
                avoidTrail = transform.TransformDirection(-Vector3.up * Random.Range(_wanderDistance.x, _wanderDistance.y));
            }
        }

        _stopDetectionUntil = Time.time + 0.25f;
        // The offset is a local direction scaled by distance, so adding the 2D position turns it
        // into a world point; the z component is dropped.
        avoidTrail += (Vector2)transform.position;
        dests.Add(avoidTrail);
        Vector3 zoneDest = ChooseRandomZoneDest();

        dests.Add(zoneDest);
        _waypointsPath.Clear();

        return dests;
    }

    /// <summary>
    /// Spawns a copy of the Dot prefab at position, names it Dot_ plus nameIndex, tints it with
    /// color and keeps it in dots.
    /// </summary>
    public void CreateDots(Color color, int nameIndex, Vector2 position)
    {
        GameObject go = Instantiate(Dot);
        go.transform.position = position;
        go.name = "Dot_" + nameIndex;
        go.GetComponent<SpriteRenderer>().color = color;
        dots.Add(go);
    }
}
