/*
 * A farm slot in the UI that shows one of four states and lets a device be moved between slots by
 * drag and drop. Each state setter sets the type, the background and the icon, taking sprites from
 * Farm.Instance. Drag shows the shared drag image under the cursor while this slot holds a device.
 * Drop on an empty slot copies the icon of Farm.Instance.dragObject and frees that slot, so
 * SetDragObject must run on the source first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmItem : MonoBehaviour {

    public FarmItemType type;

    public int number;

    public Image icon;

    Vector2 startPoint;

    public void SetFreeState(){

        type = FarmItemType.empty;

        // изменение фона
        GetComponent<Image>().sprite = Farm.Instance.fieldFree;
        GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);

        // изменение иконки
        icon.sprite = Farm.Instance.plusFree;
        icon.color = new Color(1, 1, 1, 0.5f);
    }

    /// <summary>
    /// Copies both sprite and color from the given image; Drop passes the dragged slot's icon.
    /// </summary>
    public void SetDeviceState(Image device){

        type = FarmItemType.device;

        // изменение фона
        GetComponent<Image>().sprite = Farm.Instance.fieldFree;
        GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
        
        // изменение иконки
        icon.sprite = device.sprite;
        icon.color = device.color;
        
    }

    public void SetUnlockState(){

        type = FarmItemType.unlock;

        // изменение фона
        GetComponent<Image>().sprite = Farm.Instance.fieldUnlock;
        GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 1f);
        
        // изменение иконки
        icon.sprite = Farm.Instance.plusUnlock;
        icon.color = new Color(0.97f, 0.65f, 0.33f, 0.75f);
    }

    public void SetLockState(){

        type = FarmItemType.locked;

        GetComponent<Image>().sprite = Farm.Instance.fieldFree;
        GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 1f);

        icon.sprite = new Sprite();
        // Zero alpha hides the icon entirely.
        icon.color = new Color(1, 1, 1, 0);
    }

    void SetDragImage(){

        Farm.Instance.dragImage.gameObject.active = true;
        // The drag image starts over this slot until Drag moves it to the cursor.
        Farm.Instance.dragImage.localPosition = GetComponent<RectTransform>().localPosition;
        Farm.Instance.dragImage.GetComponent<Image>().sprite = icon.sprite;
        Farm.Instance.dragImage.GetComponent<Image>().color = icon.color;
    }

    public void ResetDragImage(){
        Farm.Instance.dragImage.gameObject.active = false;
        Farm.Instance.dragImage.localPosition = new Vector3(0, 0, 0);
    }


    public void SetStartPoint(){
        startPoint = Input.mousePosition;
    }

    public void SetDragObject(){
        Farm.Instance.dragObject = this.gameObject;
    }

    public void Drag(){

        Debug.Log("FARM " + number + " : DRAG ");

        // перенос прибора
        if (type == FarmItemType.device){

            SetDragImage();

            ConvertScreenPointsToUI(Input.mousePosition);

            Farm.Instance.dragImage.localPosition = ConvertScreenPointsToUI(Input.mousePosition);
        }
    }

    public void Drop(){

        Debug.Log("FARM " + number + " : DROP ");

        // если загрузка прибора
        if (type == FarmItemType.empty && Farm.Instance.dragObject.GetComponent<FarmItem>().type == FarmItemType.device){

            SetDeviceState(Farm.Instance.dragObject.GetComponent<FarmItem>().icon);
            Farm.Instance.dragObject.GetComponent<FarmItem>().SetFreeState();

        }
    }

    // конвертация координат
    public Vector3 ConvertScreenPointsToUI(Vector2 vector){
        
        // Scales screen pixels to a UI space 1200 units wide and shifts the origin to its center:
        // with width 600 the factor is 2, so mouse (300, 420) gives (0, 0).
        float factor = ((float)1200 / Screen.width);

        return new Vector3( vector.x * factor - 600,  vector.y * factor - 840, 0);
    }
}
