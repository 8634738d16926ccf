namespace EngineBase.Controls
{
    /// <summary>
    /// Raised by AttributeButtonBindingValueClass when one of its bound values changes.
    /// </summary>
    public delegate void AttributeButtonBindingValueChangedEvengtHangle(object sender, AttributeButtonBindingValueChangedEventArgs e);
}
