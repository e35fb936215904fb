/*
 * Checks the message helpers that walk the hierarchy, and the input axis wrapper.
 * EventSystemsTests builds a fixed tree, with Child and Sibling under Root and Grandchild under
 * Child, and attaches Probe counters. It sends Hit through ExecuteDown, ExecuteAcrossAndDown and
 * ExecuteUp and compares the hit counts. AxisTests checks the platform names chosen on Awake and
 * the one-shot edge reports of GetAxisDown and GetAxisUp.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;
using UnityFramework.Input;
using Xunit;

namespace UnityFramework.Tests
{
    public class EventSystemsTests : EngineTest
    {
        readonly GameObject root, child, sibling, grandchild;

        public EventSystemsTests()
        {
            root = Make("Root");
            child = Make("Child", root);
            sibling = Make("Sibling", root);
            grandchild = Make("Grandchild", child);
        }

        [Fact]
        public void ExecuteDownReachesEveryActiveEnabledDescendant()
        {
            Probe rootProbe = Add<Probe>(root), childProbe = Add<Probe>(child), grandProbe = Add<Probe>(grandchild), off = Add<Probe>(sibling);
            // A disabled component must be skipped, so its count stays 0. The enabled probes on
            // Child and below reach 1, and Root above is untouched.
            off.enabled = false;

            child.ExecuteDown<IProbe>((probe, data) => probe.Hit());
            Assert.Equal((0, 1, 1, 0), (rootProbe.hits, childProbe.hits, grandProbe.hits, off.hits));
        }

        [Fact]
        public void ExecuteAcrossAndDownStartsAtTheParent()
        {
            Probe rootProbe = Add<Probe>(root), siblingProbe = Add<Probe>(sibling), grandProbe = Add<Probe>(grandchild);

            child.ExecuteAcrossAndDown<IProbe>((probe, data) => probe.Hit());
            Assert.Equal((1, 1, 1), (rootProbe.hits, siblingProbe.hits, grandProbe.hits));

            // Root has no parent, so the walk starts at Root itself and each probe rises to 2.
            root.ExecuteAcrossAndDown<IProbe>((probe, data) => probe.Hit());
            Assert.Equal((2, 2, 2), (rootProbe.hits, siblingProbe.hits, grandProbe.hits));
        }

        [Fact]
        public void ExecuteUpCallsOnlyTheFirstHandlerAmongAncestorsAndTheirChildren()
        {
            Probe rootProbe = Add<Probe>(root), siblingProbe = Add<Probe>(sibling);

            // Grandchild has no handler, so the search moves up through the ancestors and their
            // children. Sibling under Root answers first, and Root's own probe is not called.
            grandchild.ExecuteUp<IProbe>((probe, data) => probe.Hit());
            Assert.Equal((0, 1), (rootProbe.hits, siblingProbe.hits));

            Probe own = Add<Probe>(grandchild);
            // Once Grandchild has its own handler it is found first, so only it is hit and the
            // earlier counts stay as they were.
            grandchild.ExecuteUp<IProbe>((probe, data) => probe.Hit());
            Assert.Equal((1, 0, 1), (own.hits, rootProbe.hits, siblingProbe.hits));
        }
    }

    public class AxisTests : EngineTest
    {
        [Fact]
        public void AwakePicksThePlatformsNamesForTheInputModule()
        {
            GameObject eventSystem = Make("EventSystem");
            Add<Axis>(eventSystem);

            // These asserts expect the Linux variants to be chosen when the test host runs.
            Assert.Equal(Axis.LockOnLinux, Axis.LockOn);
            Assert.Equal(Axis.SubmitWindowsAndLinux, eventSystem.GetComponent<StandaloneInputModule>().submitButton);
        }

        [Fact]
        public void AxisDownAndUpFireOncePerEdge()
        {
            bool isDown = false, isUp = false;
            Host.Frame(Step);
            // The axis starts at rest while isUp is false, so the first call reports a release and
            // sets the flag, and the second call sees no change.
            Assert.True(Axis.GetAxisUp("LockOnLinux", ref isUp));
            Assert.False(Axis.GetAxisUp("LockOnLinux", ref isUp));

            Host.Hold("LockOnLinux", 1);
            // Hold takes effect without a frame step. The press is reported once, and GetAxisUp
            // stays false while the axis is held.
            Assert.True(Axis.GetAxisDown("LockOnLinux", ref isDown));
            Assert.False(Axis.GetAxisDown("LockOnLinux", ref isDown));
            Assert.False(Axis.GetAxisUp("LockOnLinux", ref isUp));

            Host.Hold("LockOnLinux", 0);
            Assert.False(Axis.GetAxisDown("LockOnLinux", ref isDown));
            Assert.True(Axis.GetAxisUp("LockOnLinux", ref isUp));
        }
    }
}
