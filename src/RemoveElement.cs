/*
 * Wires the attached button so that each click asks the ScrollSnap found under the enclosing
 * canvas to pop a layout element.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveElement : MonoBehaviour
{

    [SerializeField]
    private LayoutElement layoutElementPrefab;

    public void Awake()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(() => {
            var parentCanvas = GetComponentInParent<Canvas>();
            var snappingArea = parentCanvas.GetComponentInChildren<ScrollSnap>();
            snappingArea.PopLayoutElement();
        });
    }


}
