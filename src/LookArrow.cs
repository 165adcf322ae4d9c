/*
 * Points a UI arrow at a target object. Each frame GetAngle works out the target's bearing on the
 * horizontal plane relative to this object's facing, from -135 to 135 degrees with 0 straight
 * ahead. PlaceSprite then moves the arrow along the left, top or right screen edge and rotates it
 * to that bearing.
 */
using UnityEngine;
using UnityEngine.UI;

//Скрипт определения стрелки в UI канвас
public class LookArrow : MonoBehaviour
{
    public GameObject targ;//цель
    public Image arrow;//иконка

    private void Update()
    {
        PlaceSprite(GetAngle(targ));
    }

    //получения угла иконки
    private float GetAngle(GameObject target)
    {
        float angle;
        float x = (target.transform.position.x - transform.position.x);
        float z = (target.transform.position.z - transform.position.z);

        // Atan only covers -90 to 90, so for targets behind (z below 0) 180 is added or taken
        // away. For example, x = -1 and z = -1 gives 45, then -135.
        angle = Mathf.Atan(x / z) * Mathf.Rad2Deg;

        if (z < 0)
        {
            if (x >= 0) { angle += 180; }
            else { angle -= 180; }
        }

        float y = transform.eulerAngles.y;
        // Converts the yaw to -180..180 before subtracting, so a yaw of 270 counts as -90.
        if (y > 180) { y = y - 360; }

        angle -= y;

        if (angle < -180) { angle += 360; }
        else if (angle > 180) { angle -= 360; }

        // Bearings behind the viewer are held at ±135, which keeps the arrow at the bottom corners
        // instead of the bottom edge.
        angle = Mathf.Clamp(angle, -135, 135);
        return angle;
    }

    //перемещение по углу иконки
    private void PlaceSprite(float angle)
    {
        RectTransform rt = arrow.GetComponent<RectTransform>();
        float width = rt.sizeDelta.x / 2;
        float height = rt.sizeDelta.y / 2;

        float screenX = Screen.width / 2f;
        float screenY = Screen.height / 2f;

        float x = 0;
        float y = 0;

        // Under -45 the arrow runs down the left edge: -45 is top-left, -90 is mid-left and -135
        // is bottom-left. -45 to 45 runs across the top, with 0 at top centre. 45 and up runs down
        // the right edge.
        if (angle < -45)
        {
            x = -screenX + width;
            float ratio = (angle + 45) / (-90);
            y = Mathf.Lerp(screenY, -screenY, ratio);
            // The half-size offsets keep the whole arrow inside the screen. The positions are
            // offsets from the anchor, so with a centred anchor they land on the screen edges.
            y += Mathf.Lerp(-height, height, ratio);
        }
        else if (angle < 45)
        {
            y = screenY - height;
            float ratio = (angle + 45) / 90;
            x = Mathf.Lerp(-screenX, screenX, ratio);
            x += Mathf.Lerp(width, -width, ratio);
        }
        else
        {
            x = screenX - width;
            float ratio = (angle - 45) / 90;
            y = Mathf.Lerp(screenY, -screenY, ratio);
            y += Mathf.Lerp(-height, height, ratio);
        }

        rt.anchoredPosition = new Vector3(x, y, 0);

        rt.localRotation = Quaternion.Euler(0, 0, -angle);
    }
}
