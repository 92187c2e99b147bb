/*
 * Plain data holder for one confirmation dialog: four display strings and two Action callbacks.
 */
using System;


public class ConfirmationDialogModel
{
    public string headerText;
    public string descriptionText;
    public string noText;
    public string yesText;
    public Action noCallback;
    public Action yesCallback;
}
