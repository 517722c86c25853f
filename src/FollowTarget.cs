using UnityEngine;

/// <summary>
/// Keeps its object at the target's position plus an offset (camera, name tag, crown, progress).
/// </summary>
public class FollowTarget : MonoBehaviour
{
    [System.Serializable]
    public class EditorReferences
    {
        public Transform target;
        public Vector3 offset;
    }

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    public Transform Target
    {
        get { return references.target; }
        set { references.target = value; }
    }

    void LateUpdate()
    {
        if (references.target)
            transform.position = references.target.position + references.offset;
    }
}
