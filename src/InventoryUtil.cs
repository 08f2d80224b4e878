/*
 * Adds, removes and counts resources in a 30-row inventory table, where column 0 holds the
 * resource id and column 1 the amount. A row with id 0 counts as empty. Give tops up the first row
 * already holding the resource before it claims a blank row, and Take clears a row's id when its
 * amount reaches zero, so that row can be reused.
 */
namespace Game
{
    class InventoryUtil
    {
        public static void Give(short[,] inventory, byte resource)
        {
            Give(inventory, resource, 1);
        }

        public static void Give(short[,] inventory, byte resource, short amount)
        {
            var givenToResourceSlot = false;
            for (var k = 0; k < 30 && !givenToResourceSlot; k++)
            {
                // give to resource slot
                if (inventory[k, 0] == resource)
                {
                    // Amounts are capped at 32766. For example, adding 10 to 32760 fails the test
                    // and sets 32766 rather than overflowing the short.
                    if (inventory[k, 1] < 32767 - amount)
                    {
                        inventory[k, 1] += amount;
                    }
                    else
                    {
                        inventory[k, 1] = 32766;
                    }
                    givenToResourceSlot = true;
                }
            }
            // A blank row is used only when no row already holds the resource. If all 30 rows are
            // taken, nothing is added and a full-inventory warning is shown.
            if (!givenToResourceSlot)
            {
                // give to blank slot
                bool given = false;
                for (var k = 0; k < 30 && !given; k++)
                {
                    if (inventory[k, 0] == 0)
                    {
                        inventory[k, 0] = resource;
                        if (inventory[k, 1] < 32767 - amount)
                        {
                            inventory[k, 1] += amount;
                        }
                        else
                        {
                            inventory[k, 1] = 32766;
                        }
                        given = true;
                    }
                }
                if (!given)
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("fullInventory"));
                }
            }
        }

        public static bool Contains(short[,] inventory, byte resource)
        {
            return GetAmount(inventory, resource) > 0;
        }

        public static void Take(short[,] inventory, byte resource)
        {
            Take(inventory, resource, 1);
        }

        /// <summary>
        /// Only a single row that holds at least the requested amount is reduced; amounts are never
        /// combined across rows. If no row has enough, nothing is taken and no warning is given.
        /// </summary>
        public static void Take(short[,] inventory, byte resource, short amount)
        {
            for (var k = 0; k < 30; k++)
            {
                if (inventory[k, 0] == resource && inventory[k, 1] >= amount)
                {
                    inventory[k, 1] -= amount;
                    if (inventory[k, 1] == 0)
                    {
                        inventory[k, 0] = 0;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the amount from the first row holding the resource, or 0 when none does.
        /// </summary>
        public static int GetAmount(short[,] inventory, byte resource)
        {
            for (var k = 0; k < 30; k++)
            {
                if (inventory[k, 0] == resource)
                {
                    return inventory[k, 1];
                }
            }
            return 0;
        }
    }
}
