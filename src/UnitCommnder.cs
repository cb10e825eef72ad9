/*
 * Handles mouse control through the Input System. A left click or drag selects units on
 * unitsLayer, a right click sends the selection to the cursor while keeping formation, and OnGUI
 * draws the drag rectangle. Selection goes through SelectUnit and DeselectAll, which switch each
 * unit's highlight and tell UIManager whether to show the single-unit panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

public class UnitCommnder : MonoBehaviour
{
    /// <summary>
    /// Holds each selected unit once, because SelectUnit checks Contains before adding.
    /// </summary>
    public List<MovementUnit> selectedUnits = new List<MovementUnit>();
    public LayerMask unitsLayer;

    [Header("Selection Box Appearance")]
    public Color fillColor = new Color(0.5f, 0.8f, 1f, 0.2f);
    public Color outlineColor = Color.white;

    private bool isDragging = false;
    private Vector2 dragStartPos;
    private Vector2 dragEndPos;
    
    void Update()
    {
        // No mouse device is connected, so there is no input to read.
        if (Mouse.current == null) return;

        if (Mouse.current.leftButton.wasPressedThisFrame)
        {
            isDragging = true;
            dragStartPos = Mouse.current.position.ReadValue();
            dragEndPos = dragStartPos;
        }

        if (Mouse.current.leftButton.isPressed && isDragging)
        {
            dragEndPos = Mouse.current.position.ReadValue();
        }

        if (Mouse.current.leftButton.wasReleasedThisFrame && isDragging)
        {
            isDragging = false;
            // A release within 5 pixels of the press counts as a click, so small jitter does not
            // start a box selection.
            if (Vector2.Distance(dragStartPos, dragEndPos) < 5f)
            {
                HandleSingleClick(dragEndPos);
            }
            else
            {
                HandleBoxSelection(dragStartPos, dragEndPos);
            }
        }

        if (Mouse.current.rightButton.wasPressedThisFrame && selectedUnits.Count > 0)
        {
            Vector2 mouseScreenPos = Mouse.current.position.ReadValue();
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(mouseScreenPos.x, mouseScreenPos.y, 0));
            // z is reset to 0 so that targets stay on the plane the units move in.
            mouseWorldPos.z = 0;

            // Рассчитываем смещение каждого юнита от центра группы
            Vector3 centerPos = Vector3.zero;
            int count = 0;
            foreach (var unit in selectedUnits)
            {
                if (unit != null)
                {
                    centerPos += unit.transform.position;
                    count++;
                }
            }
            // This is the centroid of the non-null units; for units at (0,0) and (2,0) it is
            // (1,0).
            centerPos /= count;

            // Устанавливаем каждому юниту свою цель (с сохранением строя)
            foreach (var unit in selectedUnits)
            {
                if (unit != null)
                {
                    // Вычисляем смещение этого юнита от центра группы
                    Vector3 offset = unit.transform.position - centerPos;
                    // Continuing the example, a click at (5,3) sends the units to (4,3) and (6,3),
                    // so the group keeps its shape.
                    unit.SetPosition(mouseWorldPos + offset);
                }
            }
        }
    }

    void HandleSingleClick(Vector2 screenPos)
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
        worldPos.z = 0;

        // A zero-length cast with radius 0.1 acts as a small overlap test around the click point.
        RaycastHit2D hit = Physics2D.CircleCast(worldPos, 0.1f, Vector2.zero, 0f, unitsLayer);
        // A hit on a collider without MovementUnit falls through both branches and leaves the
        // selection as it was.
        if (hit.collider != null)
        {
            MovementUnit unit = hit.collider.GetComponent<MovementUnit>();
            if (unit != null)
            {
                DeselectAll();
                SelectUnit(unit);
            }
        }
        else
        {
            // Clicking empty ground clears the selection.
            DeselectAll();
        }
    }

    void HandleBoxSelection(Vector2 startScreen, Vector2 endScreen)
    {
        Vector3 startWorld = Camera.main.ScreenToWorldPoint(new Vector3(startScreen.x, startScreen.y, 0));
        Vector3 endWorld = Camera.main.ScreenToWorldPoint(new Vector3(endScreen.x, endScreen.y, 0));
        startWorld.z = endWorld.z = 0;

        // Min and max give a valid area whichever corner the drag started from.
        float minX = Mathf.Min(startWorld.x, endWorld.x);
        float maxX = Mathf.Max(startWorld.x, endWorld.x);
        float minY = Mathf.Min(startWorld.y, endWorld.y);
        float maxY = Mathf.Max(startWorld.y, endWorld.y);

        // Используем overlap area для быстрого поиска юнитов в области
        Collider2D[] hits = Physics2D.OverlapAreaAll(
            new Vector2(minX, minY),
            new Vector2(maxX, maxY),
            unitsLayer
        );

        // The box replaces the selection, so an empty box deselects everything.
        DeselectAll();

        // Проверяем каждый попавший коллайдер
        foreach (var hit in hits)
        {
            MovementUnit unit = hit.GetComponent<MovementUnit>();
            if (unit != null)
            {
                SelectUnit(unit);
            }
        }
    }

    void SelectUnit(MovementUnit unit)
    {
        // A unit with several colliders in the box is hit more than once, and Contains keeps it
        // from being added twice.
        if (unit != null && !selectedUnits.Contains(unit))
        {
            selectedUnits.Add(unit);
            unit.UnitOnControlled(true);
        }

        // The panel is shown only when exactly one unit is selected, and it receives the unit
        // component of the first selected unit.
        UIManager.Instance.OtherFuncOpen(selectedUnits.Count == 1,selectedUnits[0].GetComponent<unit>());
        
    }

    void DeselectAll()
    {
        foreach (var unit in selectedUnits)
        {
            if (unit != null)
            {
                unit.UnitOnControlled(false);
            }
        }
        selectedUnits.Clear();
        // Hides the single-unit panel together with the highlights.
        UIManager.Instance.OtherCtive.SetActive(false);
    }

    void OnGUI()
    {
        if (isDragging)
        {
            // Конвертируем позиции курсора в координаты GUI
            float x = Mathf.Min(dragStartPos.x, dragEndPos.x);
            // GUI coordinates run from the top of the screen while mouse coordinates run from the
            // bottom, so y is flipped. With a screen height of 600, a drag from (100,50) to
            // (300,200) gives x 100, y 400, width 200 and height 150.
            float y = Mathf.Min(Screen.height - dragStartPos.y, Screen.height - dragEndPos.y);
            float width = Mathf.Abs(dragEndPos.x - dragStartPos.x);
            float height = Mathf.Abs(dragEndPos.y - dragStartPos.y);

            // Не рисуем маленькие выделения
            if (width < 2f || height < 2f) return;

            Rect selectionRect = new Rect(x, y, width, height);

            // Сохраняем исходный цвет
            Color originalColor = GUI.color;

            // Рисуем заливку
            GUI.color = fillColor;
            GUI.DrawTexture(selectionRect, Texture2D.whiteTexture);

            // Рисуем контур
            GUI.color = outlineColor;
            // The outline is four 2-pixel strips laid along the inside edges of the fill.
            float lineWidth = 2f;
            // Верхняя граница
            GUI.DrawTexture(new Rect(selectionRect.x, selectionRect.y, selectionRect.width, lineWidth), Texture2D.whiteTexture);
            // Нижняя граница
            GUI.DrawTexture(new Rect(selectionRect.x, selectionRect.y + selectionRect.height - lineWidth, selectionRect.width, lineWidth), Texture2D.whiteTexture);
            // Левая граница
            GUI.DrawTexture(new Rect(selectionRect.x, selectionRect.y, lineWidth, selectionRect.height), Texture2D.whiteTexture);
            // Правая граница
            GUI.DrawTexture(new Rect(selectionRect.x + selectionRect.width - lineWidth, selectionRect.y, lineWidth, selectionRect.height), Texture2D.whiteTexture);

            // Возвращаем исходный цвет
            GUI.color = originalColor;
        }
    }
}
