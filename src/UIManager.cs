/*
 * Keeps a fixed pool of 64 UIElements built once in the constructor and reused for the rest of the
 * run. CreateUIElement fills the first slot that is not alive and stamps it with the owner set by
 * Initialize, returning the slot's index, or -1 when all are taken. DestroyAll and DestroyType
 * only start elements fading, and TypeExists already ignores those. Update runs the living
 * elements, and Draw puts their indices in sort order before drawing.
 */
using UnityEngine;

namespace Ralvelia
{
	public class UIManager
	{
		public const int MAX_ELEMENTS = 64;

		public UIElement[] ui_element;
		public int num_elements;
		public int owner;
		public int[] sorter;

		public RGame game;

		public UIManager(RGame g)
		{
			game = g;
			ui_element = new UIElement[MAX_ELEMENTS];
			sorter = new int[MAX_ELEMENTS];
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				ui_element[i] = new UIElement(game);
			}
		}

		public void Initialize(int o)
		{
			owner = o;
		}

		public int CreateUIElement(Vector2 pos, int sort, UIElementType ut)
		{
			return CreateUIElement(pos, sort, ut, string.Empty);
		}

		public int CreateUIElement(Vector2 pos, int sort, UIElementType ut, string s)
		{
			// Slots are scanned from 0, so a freed low slot is reused before any higher one.
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (!ui_element[i].alive)
				{
					ui_element[i].Create(pos, i, sort, ut, owner, s);
					num_elements++;
					return i;
				}
			}
			return -1;
		}

		// the elements fade, then die (UIElement.Update)
		public void DestroyAll()
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive)
				{
					ui_element[i].FadeAndDie();
				}
			}
		}

		public void DestroyType(UIElementType ut)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive && ui_element[i].type == ut)
				{
					ui_element[i].FadeAndDie();
				}
			}
		}

		// an element that is fading to die no longer counts
		public bool TypeExists(UIElementType ut)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive && !ui_element[i].fade_die && ui_element[i].type == ut)
				{
					return true;
				}
			}
			return false;
		}

		public void Update(bool all)
		{
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				// With all false, paused elements keep their state while the others update.
				if (ui_element[i].alive && (all || !ui_element[i].paused))
				{
					ui_element[i].Update();
				}
			}
		}

		// in ascending sort order
		public void Draw()
		{
			int count = 0;
			for (int i = 0; i < MAX_ELEMENTS; i++)
			{
				if (ui_element[i].alive)
				{
					int j = count;
					// An insertion sort into sorter: the strict > keeps ties in slot order, so
					// slots 2 and 5 with the same sort draw 2 then 5, and higher sort values draw
					// later, over the earlier ones.
					while (j > 0 && ui_element[sorter[j - 1]].sort > ui_element[i].sort)
					{
						sorter[j] = sorter[j - 1];
						j--;
					}
					sorter[j] = i;
					count++;
				}
			}
			for (int i = 0; i < count; i++)
			{
				ui_element[sorter[i]].Draw();
			}
		}
	}
}
