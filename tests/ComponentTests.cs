using System.Linq;
using EngineStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Scripts that no scene of the example holds, run on objects set up as their fields need.</summary>
public class ComponentTests : GameTest
{
    /// <summary>Screen pixel of a world point under a size-5 camera at the origin.</summary>
    static Vector2 Px(float x, float y) => new Vector2((x / (10f * 1920 / 1080) + 0.5f) * 1920, (y / 10f + 0.5f) * 1080);

    static Touch Moved(float x, float y) => Program.Finger(Px(x, y).x, Px(x, y).y, TouchPhase.Moved);

    static GameObject Body(string name, float x, float y, float w, float h, bool trigger = false, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return g;
    }

    static Camera NewCamera()
    {
        var g = new GameObject("Camera");
        g.transform.position = new Vector3(0, 0, -10);
        return g.AddComponent<Camera>();
    }

    static void Scene(System.Action build)
    {
        Host.AddScene("Test", build);
        Host.Load("Test");
        Host.Frame();
    }

    static Draw DrawScene()
    {
        Draw draw = null;
        Scene(() =>
        {
            draw = new GameObject("DrawManager").AddComponent<Draw>();
            draw.cam = NewCamera();
            var ball = new GameObject("ballPrefab");
            ball.AddComponent<SpriteRenderer>();
            draw.ballPrefab = Host.Prefab(ball);
            draw.drawingArea = Body("DrawingArea", 0, 0, 16, 9, true, "DrawingArea");
            Body("Wall", 2, 0, 0.5f, 4, tag: "Wall");
            draw.lineMaterial = Host.Asset<Material>("Line");
            draw.drawingSlider = new GameObject("Ink").AddComponent<Slider>();
            draw.drawingAmount = 30;
            draw.drawingPercentage = new GameObject("Percentage").AddComponent<Text>();
            var canvas = new GameObject("Canvas");
            draw.canvas = canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            var button = new GameObject("DeleteLines");
            button.transform.SetParent(canvas.transform, false);
            button.AddComponent<Image>().transform.position = new Vector3(100, 1000, 0);
            draw.DeleteLinesButton = button;
            draw.eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        });
        return draw;
    }

    static bool RedLineShown() => GameObject.FindGameObjectsWithTag("DirectionLine").Any(g => g.GetComponent<LineRenderer>() != null);

    [Fact]
    public void DrawBuildsAHolderThatStopsAtAWallAndGetsABodyWhenTheStrokeEnds()
    {
        Draw draw = DrawScene();
        Host.Frame(Program.Finger(Px(-4, 0).x, Px(-4, 0).y, TouchPhase.Began));
        foreach (float x in new[] { -4f, -3f, -2f, -1f }) Host.Frame(Moved(x, 0));
        GameObject holder = GameObject.FindGameObjectWithTag("Holder");
        Assert.Equal(4, holder.transform.Cast<Transform>().Count(t => t.name == "ballPrefab(Clone)"));
        Assert.Equal(3, holder.transform.Cast<Transform>().Count(t => t.name == "Line"));
        Assert.Equal(30 - 0.4f - 3, draw.drawingSlider.value, 2);

        Host.Frame(Moved(3, 0));
        Assert.False(RedLineShown());
        Host.Frame(Moved(4, 0));
        Assert.True(RedLineShown());
        LineRenderer red = GameObject.FindGameObjectsWithTag("DirectionLine").Select(g => g.GetComponent<LineRenderer>()).First(l => l != null);
        Assert.Equal(Color.red.r, red.startColor.r);
        Assert.True(Vector3.Distance(new Vector3(-1, 0, 0), red.GetPosition(0)) < 1e-3f);
        Assert.Equal(4, holder.transform.Cast<Transform>().Count(t => t.name == "ballPrefab(Clone)"));

        Host.Frame(Moved(0, 0));
        Assert.False(RedLineShown());
        // The next point joins the last drawn one, not the rejected point past the wall.
        Host.Frame(Moved(1, 0));
        Assert.Equal(5, holder.transform.Cast<Transform>().Count(t => t.name == "ballPrefab(Clone)"));
        Assert.Null(holder.GetComponent<Rigidbody2D>());
        Host.Frame(Program.Finger(Px(1, 0).x, Px(1, 0).y, TouchPhase.Ended));
        Assert.Equal(2f, holder.GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void DrawIgnoresTouchesOverItsCanvasOrOffEveryColliderAndDeleteLinesRemovesTheSegments()
    {
        Draw draw = DrawScene();
        Host.Frame(Program.Finger(100, 1000, TouchPhase.Began));
        Host.Frame(Program.Finger(100, 1000, TouchPhase.Moved));
        Host.Frame(Program.Finger(110, 990, TouchPhase.Moved));
        Assert.Null(GameObject.FindGameObjectWithTag("Holder"));
        // Beside the drawing area the camera ray hits nothing, and the touch is passed over.
        Program.Stroke(Px(8.5f, -3), Px(8.6f, -2.5f));
        Assert.Null(GameObject.FindGameObjectWithTag("Holder"));
        Assert.DoesNotContain(Host.Logs, l => l.Contains("Exception"));
        Assert.Equal(30f, draw.drawingSlider.value);
        Program.Stroke(Px(-4, 1), Px(-3, 1), Px(-2, 1));
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Drawn"));
        draw.deleteLines();
        Host.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Drawn"));
        draw.stopDrawing(true);
        Assert.False(draw.drawingArea.activeSelf);
    }

    [Fact]
    public void DestroyPassedThroughObjectsRemovesWhatEntersWithTheRedLineButKeepsDrawnLines()
    {
        DrawScene();
        GameObject trap = Body("Trap", 0, -3, 2, 2, true);
        trap.AddComponent<DestroyPassedThroughObjects>().DrawManager = Find<Draw>();
        Host.Frame(Program.Finger(Px(-4, 0).x, Px(-4, 0).y, TouchPhase.Began));
        foreach (float x in new[] { -4f, -3f, -2f, 3f, 4f }) Host.Frame(Moved(x, 0));
        Assert.True(RedLineShown());

        var rock = new GameObject("Rock");
        GameObject rockBody = Body("RockBody", 6, -3, 0.5f, 0.5f);
        rockBody.transform.parent = rock.transform;
        rockBody.AddComponent<Rigidbody2D>();
        GameObject line = new GameObject("Line") { tag = "Drawn" };
        GameObject segment = Body("BoxCollider", 6, 3, 0.5f, 0.5f, tag: "Drawn");
        segment.transform.parent = line.transform;
        segment.AddComponent<Rigidbody2D>();
        Host.Frame();
        rockBody.transform.position = new Vector3(0, -3, 0);
        segment.transform.position = new Vector3(0, -3, 0);
        Host.Run(0.1f);
        Assert.True(rock == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("DirectionLine"));
        Assert.True(line != null);
    }

    [Fact]
    public void DestroyOnStayLogsOnlyAContactThatStaysOverTwoSeconds()
    {
        Scene(() => Body("Sensor", 0, 0, 2, 2, true).AddComponent<DestroyOnStay>());
        GameObject visitor = Body("Visitor", 5, 0, 1, 1);
        visitor.AddComponent<Rigidbody2D>();
        visitor.transform.position = Vector3.zero;
        Host.Run(1.5f);
        Assert.Contains("Hit name: Visitor", Host.Logs);
        Assert.DoesNotContain("Stayed too long", Host.Logs);
        Host.Run(1f);
        Assert.Contains("Stayed too long", Host.Logs);
    }

    static WheelJointBikeMovement TwoRigBike()
    {
        WheelJointBikeMovement bike = null;
        Scene(() =>
        {
            bike = new GameObject("Bike").AddComponent<WheelJointBikeMovement>();
            Body("Ground", 0, -4.5f, 40, 1, tag: "Wall");
            foreach (string side in new[] { "Right", "Left" })
            {
                var rig = new GameObject("Player" + side);
                GameObject body = Body("CarBody_" + side, 0, -2.5f, 2, 0.8f);
                GameObject rear = Body("backWheel_" + side, -0.8f, -3.2f, 0.6f, 0.6f);
                GameObject front = Body("frontWheel_" + side, 0.8f, -3.2f, 0.6f, 0.6f);
                foreach (GameObject part in new[] { body, rear, front })
                {
                    part.transform.parent = rig.transform;
                    part.AddComponent<Rigidbody2D>();
                    part.AddComponent<SpriteRenderer>();
                }
                body.AddComponent<WheelJoint2D>();
                body.AddComponent<WheelJoint2D>();
                if (side == "Right")
                {
                    (bike.PlayerRight, bike.carBodyRight) = (rig, body);
                    (bike.rearWheel_Right, bike.frontWheel_Right) = (rear.GetComponent<Rigidbody2D>(), front.GetComponent<Rigidbody2D>());
                }
                else
                {
                    (bike.PlayerLeft, bike.carBodyLeft) = (rig, body);
                    (bike.rearWheel_Left, bike.frontWheel_Left) = (rear.GetComponent<Rigidbody2D>(), front.GetComponent<Rigidbody2D>());
                }
            }
            bike.SpeedSlider = new GameObject("Speed").AddComponent<Slider>();
            bike.SpeedSlider.maxValue = 2500;
            bike.cam = NewCamera();
            // The two-rig bike points the follow camera itself, so the follow script waits disabled.
            bike.cam.gameObject.AddComponent<SmoothFollow2D>().enabled = false;
        });
        return bike;
    }

    static float Motor(GameObject body, int joint) => body.GetComponents<WheelJoint2D>()[joint].motor.motorSpeed;

    [Fact]
    public void WheelJointBikeGasAndBrakesDriveTheRightRigsRearMotorAndTheSlider()
    {
        WheelJointBikeMovement bike = TwoRigBike();
        Assert.False(bike.PlayerLeft.activeSelf);
        Host.Run(0.6f);
        bike.pressDownGas();
        Host.Run(1f);
        Assert.InRange(Motor(bike.carBodyRight, 0), -1100f, -900f);
        Assert.Equal(-Motor(bike.carBodyRight, 0), bike.SpeedSlider.value);
        bike.pressUpGas();
        bike.pressDownBreaks();
        Host.Run(0.5f);
        Assert.Equal(0f, Motor(bike.carBodyRight, 0));
        Assert.Equal(0f, bike.SpeedSlider.value);
    }

    [Fact]
    public void WheelJointBikeSideChangeSwapsToTheLeftRigWhichDrivesItsOwnMotor()
    {
        WheelJointBikeMovement bike = TwoRigBike();
        SmoothFollow2D follow = bike.cam.GetComponent<SmoothFollow2D>();
        bike.carBodyRight.transform.position = new Vector3(3, -2.5f, 0);
        bike.rotateChange();
        Assert.True(bike.PlayerLeft.activeSelf && !bike.PlayerRight.activeSelf);
        Assert.Equal(new Vector3(3, -2.5f, 0), bike.carBodyLeft.transform.position);
        Assert.Same(bike.carBodyLeft.transform, follow.target);
        Assert.Equal(1f, bike.carBodyLeft.transform.rotation.w);
        Host.Run(0.6f);
        Assert.Equal(0.8, System.Math.Round(follow.width, 2));
        bike.pressDownGas();
        Host.Run(1f);
        Assert.InRange(Motor(bike.carBodyLeft, 1), 900f, 1100f);
        Assert.Equal(Motor(bike.carBodyLeft, 1), bike.SpeedSlider.value);
        Assert.Equal(0f, Motor(bike.carBodyRight, 0));
        bike.rotateChange();
        Assert.True(bike.PlayerRight.activeSelf);
        Assert.Equal(new Vector3(3, -2.5f, 0), bike.carBodyRight.transform.position);
        Assert.Equal(1f, bike.carBodyRight.transform.rotation.w);
    }

    [Fact]
    public void WheelJointBikePullsTiltTheBody()
    {
        WheelJointBikeMovement bike = TwoRigBike();
        bike.pullRight();
        Host.Run(0.1f);
        Assert.True(bike.carBodyRight.transform.rotation.z > 0.13f);
        bike.pullLeft();
        Host.Run(0.1f);
        Assert.True(bike.carBodyRight.transform.rotation.z < 0.13f);
    }

    static ImprovedDraw ImprovedDrawScene()
    {
        ImprovedDraw draw = null;
        Scene(() =>
        {
            draw = new GameObject("Drawer").AddComponent<ImprovedDraw>();
            draw.cam = NewCamera();
            draw.mat = Host.Asset<Material>("Line");
            draw.ballPrefab = Host.Prefab(new GameObject("ballPrefab"));
            var board = new GameObject("Board") { tag = "DrawArea" };
            board.AddComponent<BoxCollider>().size = new Vector3(16, 9, 0.2f);
            var block = new GameObject("Block") { tag = "unDrawAble" };
            block.transform.position = new Vector3(2, 0, 0);
            block.AddComponent<BoxCollider>().size = new Vector3(0.5f, 4, 2);
        });
        return draw;
    }

    static void Mouse(float x, float y, bool held)
    {
        Host.Mouse(Px(x, y), held);
        Host.Frame();
    }

    [Fact]
    public void ImprovedDrawBuildsBallsAndSegmentsUntilABlockAndAddsTheBodyOnRelease()
    {
        ImprovedDrawScene();
        foreach (float x in new[] { -4f, -3f, -2f, -1f }) Mouse(x, 1, true);
        GameObject holder = Host.Find("Holder1");
        Assert.Equal(4, holder.transform.Cast<Transform>().Count(t => t.name == "ballPrefab(Clone)"));
        Assert.Equal(1f, holder.transform.GetChild(0).rotation.w);
        Transform[] lines = holder.transform.Cast<Transform>().Where(t => t.name == "Line").ToArray();
        Assert.Equal(3, lines.Length);
        BoxCollider segment = lines[0].GetChild(0).GetComponent<BoxCollider>();
        Assert.Equal(1f, segment.size.z, 3);
        Assert.True(Vector3.Distance(new Vector3(-3.5f, 1, -0.5f), segment.transform.position) < 1e-3f);
        Assert.Equal(90f, segment.transform.rotation.eulerAngles.y, 1);

        Mouse(3, 1, true);
        Mouse(4, 1, true);
        Assert.Equal(4, holder.transform.Cast<Transform>().Count(t => t.name == "ballPrefab(Clone)"));
        // Back on a clear path, the stroke goes on from its last point at the strokes' depth.
        Mouse(0, 1, true);
        Mouse(1, 1, true);
        Assert.Equal(5, holder.transform.Cast<Transform>().Count(t => t.name == "ballPrefab(Clone)"));
        Transform resumed = holder.transform.Cast<Transform>().Last(t => t.name == "Line").GetChild(0);
        Assert.True(Vector3.Distance(new Vector3(0, 1, -0.5f), resumed.position) < 1e-3f);
        Assert.Null(holder.GetComponent<Rigidbody>());
        Mouse(1, 1, false);
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, holder.GetComponent<Rigidbody>().constraints);
        Mouse(-4, -2, true);
        Mouse(-3, -2, true);
        Assert.Equal(2, Host.Find("Holder2").transform.Cast<Transform>().Count(t => t.name == "ballPrefab(Clone)"));
    }
}
