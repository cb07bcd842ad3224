using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists every material and product the tribe can hold, one InventoryCell each, with its count
/// from GameManager. Cells are made the first time the panel fills and only their counts change
/// afterwards, so a tooltip that is showing is not cut short by a refresh.
/// </summary>
public class InventoryPanel : MonoBehaviour {

	public GameObject cellPrefab;
	public VerticalLayoutGroup grid;

	// sprites indexed by the enum value; missing entries give no sprite
	public Sprite[] materialImages;
	public Sprite[] productImages;

	private InventoryCell[] materialCells;
	private InventoryCell[] productCells;

	public void OpenPanel() {
		gameObject.SetActive(true);
		UpdateInventory();
	}

	public void ClosePanel() {
		gameObject.SetActive(false);
	}

	public void UpdateInventory() {
		if (materialCells == null) {
			CreateCells();
		}
		ShowCounts(materialCells, GameManager.instance.materials);
		ShowCounts(productCells, GameManager.instance.products);
	}

	private void ShowCounts(InventoryCell[] cells, float[] stock) {
		for (int i = 0; i < cells.Length; i++) {
			if (cells[i]) {
				cells[i].count.text = ((int)stock[i]).ToString();
			}
		}
	}

	/// <summary>
	/// One cell per stock slot of GameManager; the "none" material has no cell.
	/// </summary>
	private void CreateCells() {
		materialCells = new InventoryCell[GameManager.instance.materials.Length];
		productCells = new InventoryCell[GameManager.instance.products.Length];
		if (grid && cellPrefab) {
			for (int i = 0; i < materialCells.Length; i++) {
				ResourceMaterial thisMaterial = (ResourceMaterial)i;
				if (thisMaterial != ResourceMaterial.none) {
					materialCells[i] = CreateCell(thisMaterial.ToString(), GetMaterialImage(thisMaterial));
				}
			}
			for (int i = 0; i < productCells.Length; i++) {
				ProductsType thisProduct = (ProductsType)i;
				if (thisProduct != ProductsType.none) {
					productCells[i] = CreateCell(thisProduct.ToString(), GetProductImage(thisProduct));
				}
			}
		}
	}

	private InventoryCell CreateCell(string itemName, Sprite itemSprite) {
		GameObject g = Instantiate(cellPrefab) as GameObject;
		g.name = itemName;
		g.transform.SetParent(grid.transform);
		InventoryCell cell = g.GetComponent<InventoryCell>();
		if (cell) {
			cell.inventoryImageButton.image.sprite = itemSprite;
			// the name is the tooltip, shown for a while when the cell is tapped
			cell.buttonText.text = itemName;
			cell.buttonText.gameObject.SetActive(false);
		}
		return cell;
	}

	public Sprite GetMaterialImage(ResourceMaterial material) {
		return ImageAt(materialImages, (int)material);
	}

	public Sprite GetProductImage(ProductsType product) {
		return ImageAt(productImages, (int)product);
	}

	private Sprite ImageAt(Sprite[] images, int index) {
		return images != null && index < images.Length ? images[index] : null;
	}
}
