// A player for the tests: it tilts toward the lowest branch or platform it can still land on, the
// way a person watches the screen and steers.
using System.Linq;
using UnityEngine;

public static class Climber
{
    static float Angle(Vector3 p) => (float)(System.Math.Atan2(p.x, p.z) * 180 / System.Math.PI);

    static float Difference(float from, float to) => (((to - from) % 360) + 540) % 360 - 180;

    /// <summary>Plays frames steering into the widest gap between the branches below, so that the
    /// player falls; stops when the player is gone.</summary>
    public static void Fall(float seconds)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            var player = GameObject.FindWithTag("Player");
            if (player == null) return;
            var script = player.GetComponent<_playerControl_Script>();
            float y = player.transform.position.y;
            var below = Engine.ActiveObjects()
                .Where(g => (g.tag == "Branch" || g.tag == "Platform") && g.transform.position.y < y + 2 && g.transform.position.y > y - 25)
                .Select(g => Angle(g.transform.position)).ToList();
            float best = 0, bestGap = -1;
            for (int a = 0; a < 360; a += 5)
            {
                float gap = below.Count == 0 ? 180 : below.Min(b => System.Math.Abs(Difference(a, b)));
                if (gap > bestGap) { bestGap = gap; best = a; }
            }
            float diff = Difference(script.GetPlayerAngle(), best);
            Input.acceleration = new Vector3(-Mathf.Clamp(diff / 20f, -1.5f, 1.5f) / 3.5f, 0, 0);
            Engine.Frame();
        }
        Input.acceleration = Vector3.zero;
    }

    /// <summary>Plays frames for the given seconds, steering the whole time; stops early when the
    /// player is gone.</summary>
    public static void Climb(float seconds, System.Action eachFrame = null)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            eachFrame?.Invoke();
            var player = GameObject.FindWithTag("Player");
            if (player == null) return;
            var script = player.GetComponent<_playerControl_Script>();
            float y = player.transform.position.y, velocity = script.GetYVelocity();
            float peak = y + Mathf.Max(velocity, 0) * velocity / 90f;
            var active = Engine.ActiveObjects();
            var enemies = active.Where(g => g.tag == "Enemy").Select(g => g.transform.position).ToList();
            bool Clear(Vector3 p) => !enemies.Any(e => e.y > y - 3 && e.y < p.y + 12 && System.Math.Abs(Difference(Angle(e), Angle(p))) < 20);
            var target = active
                .Where(g => (g.tag == "Branch" || g.tag == "Platform") && g.GetComponent<BoxCollider>() != null)
                .Select(g => g.transform.position)
                .Where(p => p.y > script.GetLastHitPosition().y + 0.5f && p.y < peak - 0.5f)
                .OrderBy(p => Clear(p) ? 0 : 1).ThenBy(p => p.y).Cast<Vector3?>().FirstOrDefault();
            float tilt = 0;
            if (target.HasValue)
            {
                float diff = Difference(script.GetPlayerAngle(), Angle(target.Value));
                tilt = -Mathf.Clamp(diff / 20f, -1.5f, 1.5f) / 3.5f;
            }
            Input.acceleration = new Vector3(tilt, 0, 0);
            Engine.Frame();
        }
        Input.acceleration = Vector3.zero;
    }
}
