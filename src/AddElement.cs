/*
 * Turns a click on the attached button into a new copy of the prefab, pushed onto the ScrollSnap
 * found under the enclosing canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddElement : MonoBehaviour
{

    [SerializeField]
    private LayoutElement layoutElementPrefab;

    public void Awake()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(() => {
            var parentCanvas = GetComponentInParent<Canvas>();
            var snappingArea = parentCanvas.GetComponentInChildren<ScrollSnap>();
            snappingArea.PushLayoutElement(Instantiate(layoutElementPrefab));
        });
    }


}
