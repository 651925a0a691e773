/*
 * Tracks whether a rigidbody touches a Ground and answers whether it is grounded, either directly
 * or through touching detectors and joints. In Awake a detector links itself to the detector on
 * its joint's connected body and puts one shared link in both lists. CheckForGrounded walks
 * remembered collisions and unbroken links depth first. It marks visited detectors by instance id
 * and visited links by their own ids.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody))]
public class GroundDedector : MonoBehaviour
{
    #region Private classes...

    private class GdLink
    {
        private static int _lastId;

        public GdLink(Joint joint, GroundDedector parent, GroundDedector child)
        {
            // Link ids count down from -1, giving -1, -2 and so on.
            _lastId--;
            Id = _lastId;

            Joint = joint;
            Parent = parent;
            Child = child;
        }

        public int Id { get; private set; }
        public Joint Joint { get; private set; }
        public GroundDedector Parent { get; private set; }
        public GroundDedector Child { get; private set; }

        /// <summary>
        /// A destroyed Unity joint compares equal to null, so the link counts as broken once its
        /// joint is gone.
        /// </summary>
        public bool IsBroken { get { return Joint == null; } }
    }

    #endregion Private classes...








    private bool _touchGround;
    private GroundDedector _collided;

    private readonly List<GdLink> _links = new List<GdLink>();

    private readonly List<int> _checkedIds = new List<int>();







    public Rigidbody Rigidbody { get; private set; }







    protected virtual void Awake()
    {
        Rigidbody = rigidbody;

        var joint = GetComponent<Joint>();
        if (joint == null || joint.connectedBody == null)
            return;

        var parent = joint.connectedBody.GetComponent<GroundDedector>();
        if (parent == null)
            return;

        var link = new GdLink(joint, parent, this);
        // The same link goes into both lists, so the search can move from child to parent or from
        // parent to child.
        parent._links.Add(link);
        _links.Add(link);
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // While grounded, new contacts are ignored and _collided is not updated. Only an exit from
        // a Ground clears the flag.
        if (_touchGround)
            return;

        _touchGround = collision.gameObject.GetComponent<Ground>() != null;
        _collided = collision.gameObject.GetComponent<GroundDedector>();
    }

    protected virtual void OnCollisionExit(Collision collision)
    {
        // _collided is cleared only when the detector being left is the one remembered.
        if (collision.gameObject.GetComponent<GroundDedector>() == _collided)
            _collided = null;
        if (!_touchGround)
            return;

        if (collision.gameObject.GetComponent<Ground>() != null)
        {
            _touchGround = false;
        }
    }



    public bool CheckForGrounded()
    {
        _checkedIds.Clear();
        return Check(this, _checkedIds);
    }

    private static bool Check(GroundDedector detector, List<int> checkedIds)
    {
        // A detector that was already visited returns false, which ends cycles through collisions
        // or joints.
        if (checkedIds.Contains(detector.GetInstanceID()))
            return false;

        checkedIds.Add(detector.GetInstanceID());

        if (detector._touchGround)
            return true;

        if (detector._collided != null)
        {
            if (detector._collided._touchGround)
                return true;

            if (Check(detector._collided, checkedIds))
                return true;
        }

        foreach (var link in detector._links)
        {
            // Both ends list each link, so the link's id keeps it from being walked twice.
            if (checkedIds.Contains(link.Id))
                continue;

            checkedIds.Add(link.Id);
            if (link.IsBroken)
                continue;

            // Whichever end of the link is not the current detector gets searched.
            if (link.Parent != detector && Check(link.Parent, checkedIds))
                return true;

            if (link.Child != detector && Check(link.Child, checkedIds))
                return true;
        }

        return false;
    }
}
