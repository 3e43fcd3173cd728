/*
 * Event handlers for controls defined in a WPF resource dictionary: department and inventory combo
 * boxes and DevExpress lookup editors. Several handlers call UpdateTarget on the ItemsSource
 * binding when a control gains focus or opens its list, so the source property is read again; with
 * the components' list getters this runs the repository query again. The drop-down handler then
 * restores the previous selection by matching the selected value path. The key handlers give open
 * department and inventory drop-downs type-ahead by Shortcut, using one prefix per list that
 * resets after a one-second pause or on Enter, Up or Down.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.LookUp;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Entities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Lorvomex.HMF.ManagedExtensions.HmfInterop.Components
{
  public partial class ComponentsDataTemplates : ResourceDictionary
  {
    TextBox departmentTextBox = new TextBox();
    /// <summary>
    /// Time of the last department text input. The next input compares against it to decide whether
    /// the typed prefix continues or starts again.
    /// </summary>
    DateTime lastDepartmentKeyEventTime = DateTime.Now;
    string departmentPrefix = "";
    
    TextBox inventoryTextBox = new TextBox();
    DateTime lastInventoryKeyEventTime = DateTime.Now;
    string inventoryPrefix ="";

    public ComponentsDataTemplates()
    {
    }

    private void ComboBox_RefreshOnGotFocus(object sender, RoutedEventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      if (combo != null)
      {
        BindingExpression bindingExpression = BindingOperations.GetBindingExpression(combo, ItemsControl.ItemsSourceProperty);
        if (bindingExpression != null)
        {
          bindingExpression.UpdateTarget();
        }
      }
    }

    private void LookUpEdit_RefreshOnGotFocus(object sender, RoutedEventArgs e)
    {
      DevExpress.Xpf.Grid.LookUp.LookUpEdit lookUp = sender as DevExpress.Xpf.Grid.LookUp.LookUpEdit;
      if (lookUp != null && !lookUp.IsPopupOpen)
      {
        BindingExpression bindingExpression = BindingOperations.GetBindingExpression(lookUp, DevExpress.Xpf.Editors.LookUpEditBase.ItemsSourceProperty);
        if (bindingExpression != null)
        {
          bindingExpression.UpdateTarget();
        }
      }
    }

    private void ComboBox_Loaded(object sender, RoutedEventArgs e)
    {
      ComboBox theComboBox = sender as ComboBox;
      // Finds the popup part of the applied control template and places it above the combo box
      // instead of below it.
      System.Windows.Controls.Primitives.Popup cmb_popup = theComboBox.Template.FindName("PART_Popup", theComboBox) as System.Windows.Controls.Primitives.Popup;
      cmb_popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
    }

    private void LookUpEdit_PopupOpening(object sender, OpenPopupEventArgs e)
    {
      DevExpress.Xpf.Grid.LookUp.LookUpEdit theLookUp = sender as DevExpress.Xpf.Grid.LookUp.LookUpEdit;
      if (theLookUp != null)
      {
        BindingExpression bindingExpression = BindingOperations.GetBindingExpression(theLookUp, DevExpress.Xpf.Editors.LookUpEditBase.ItemsSourceProperty);
        if (bindingExpression != null)
        {
          bindingExpression.UpdateTarget();
        }
      }
    }

    private void ComboBox_DropDownOpened(object sender, EventArgs e)
    {
      ComboBox theComboBox = sender as ComboBox;
      if (theComboBox != null)
      {
        BindingExpression bindingExpression = BindingOperations.GetBindingExpression(theComboBox, ItemsControl.ItemsSourceProperty);
        if (bindingExpression != null)
        {
          // Captured before UpdateTarget because reading the source again supplies a new item
          // list, and the previous selection is then looked up in that list by value.
          dynamic selectedValue = theComboBox.SelectedValue;
          bindingExpression.UpdateTarget();
          var pathOfCurrentValue = theComboBox.SelectedValuePath;
          // The match uses == on dynamic values, which compares the boxed Ids by value.
          // The property is looked up on each item's own type.
          dynamic firstItem = theComboBox.Items.Cast<dynamic>().Where(item =>
               ((object)item).GetType().GetProperty(pathOfCurrentValue).GetValue(item, null) == selectedValue
          ).FirstOrDefault();

          // When no item matches, FirstOrDefault yields null and the selection is cleared.
          theComboBox.SelectedItem = firstItem;
        }
      }
    }

    private void DepartmentComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      if (combo != null)
      {
        if (combo.ItemsSource != null)
        {
          if (combo.IsDropDownOpen)
          {
            // Enter closes the open list, clears the prefix and marks the key handled so it goes
            // no further. This check is separate from the Up/Down chain below.
            if (e.Key == Key.Return)
            {
              departmentPrefix = "";
              combo.IsDropDownOpen = false;
              e.Handled = true;
            }

            // Up and Down move the selection by one, stop at the first and last item, and reset
            // the prefix. e.Handled is not set for them, so the event still continues its route to
            // the control.
            if (e.Key == Key.Up)
            {
              departmentPrefix = "";
              if (combo.SelectedIndex > 0)
              {
                combo.SelectedIndex--;
              }
            }
            else if (e.Key == Key.Down)
            {
              departmentPrefix = "";
              // The upper bound counts ItemsSource cast to Department, so every item must be a
              // Department.
              if (combo.SelectedIndex < combo.ItemsSource.Cast<Department>().Count() - 1)
              {
                combo.SelectedIndex++;
              }
            }
          }
        }
      }
    }
    private void DepartmentComboBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      ComboBox combo = sender as ComboBox;

      // The pause is measured before the null and drop-down checks, so the timer moves forward on
      // every text input, even while the list is closed.
      TimeSpan timeSpan = DateTime.Now.Subtract(lastDepartmentKeyEventTime);
      if (timeSpan.TotalMilliseconds > 1000)
        departmentPrefix = "";
      lastDepartmentKeyEventTime = DateTime.Now;

      if (combo != null)
      {
        if (combo.ItemsSource != null)
        {
          if (combo.IsDropDownOpen)
          {
            // Characters typed within a second of each other build up one prefix. Typing 'K' and
            // then 'A' 300 ms later searches for Shortcuts starting with 'KA'; after a pause of
            // more than 1000 ms the next character starts a new prefix.
            departmentPrefix += e.Text;
            // Matches without regard to case in the current culture, and the alphabetically first
            // Shortcut wins. If nothing matches, the selection stays and the prefix keeps growing
            // until a pause, Enter, Up or Down clears it.
            var prefixedDepartments = combo.ItemsSource.Cast<Department>().Where(i => i.Shortcut.StartsWith(departmentPrefix, StringComparison.CurrentCultureIgnoreCase)).OrderBy(d => d.Shortcut).ToList();

            Department department = prefixedDepartments.FirstOrDefault();
            if (department != null)
            {
              combo.SelectedItem = department;
            }
          }
        }
      }
    }

    /// <summary>
    /// Handles Enter, Up and Down the same way as the department combo box, with its own prefix and
    /// with Inventory items.
    /// </summary>
    private void InventoryComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      if (combo != null)
      {
        if (combo.ItemsSource != null)
        {
          if (combo.IsDropDownOpen)
          {
            if (e.Key == Key.Return)
            {
              inventoryPrefix = "";
              combo.IsDropDownOpen = false;
              e.Handled = true;
            }

            if (e.Key == Key.Up)
            {
              inventoryPrefix = "";
              if (combo.SelectedIndex > 0)
              {
                combo.SelectedIndex--;
              }
            }
            else if (e.Key == Key.Down)
            {
              inventoryPrefix = "";
              if (combo.SelectedIndex < combo.ItemsSource.Cast<Inventory>().Count() - 1)
              {
                combo.SelectedIndex++;
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Inventory counterpart of the department type-ahead, with a separate prefix and timer so the
    /// two lists never share typed characters.
    /// </summary>
    private void InventoryComboBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      ComboBox combo = sender as ComboBox;

      TimeSpan timeSpan = DateTime.Now.Subtract(lastInventoryKeyEventTime);
      if (timeSpan.TotalMilliseconds > 1000)
        inventoryPrefix = "";
      lastInventoryKeyEventTime = DateTime.Now;

      if (combo != null)
      {
        if (combo.ItemsSource != null)
        {
          if (combo.IsDropDownOpen)
          {
            inventoryPrefix += e.Text;
            var prefixedInventories = combo.ItemsSource.Cast<Inventory>().Where(i => i.Shortcut.StartsWith(inventoryPrefix, StringComparison.CurrentCultureIgnoreCase)).OrderBy(d => d.Shortcut).ToList();

            Inventory inventory = prefixedInventories.FirstOrDefault();
            if (inventory != null)
            {
              combo.SelectedItem = inventory;
            }
          }
        }
      }
    }
  }
}
