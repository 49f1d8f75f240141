// Stand-in for EZ GUI's IRadioButton (the plug-in is not available here): a control that belongs to a RadioBtnGroup.
public interface IRadioButton
{
    bool Value { get; }
}
