// Stand-in for the CustomValidation validator library (CustomValidation): validators that check a
// control's Text and show their ErrorMessage with an error icon beside the control.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CustomValidation
{
    public enum ValidationDataType { Double }

    public abstract class BaseValidator
    {
        private readonly ErrorProvider errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        /// <summary>Each control validated keeps its own error until it is validated again and found valid.</summary>
        public Control ControlToValidate { get; set; }

        public string ErrorMessage { get; set; }
        public Icon Icon { get { return errorProvider.Icon; } set { errorProvider.Icon = value; } }
        /// <summary>Result of the last Validate (true before any).</summary>
        public bool IsValid { get; private set; } = true;

        /// <summary>Checks the control's Text; when it fails, the ErrorMessage shows with the icon beside the control.</summary>
        public void Validate()
        {
            IsValid = EvaluateIsValid(ControlToValidate.Text ?? "");
            errorProvider.SetError(ControlToValidate, IsValid ? "" : ErrorMessage);
        }

        /// <summary>Hides the error and counts the control as valid again.</summary>
        public void Clear()
        {
            IsValid = true;
            if (ControlToValidate != null) errorProvider.SetError(ControlToValidate, "");
        }

        protected abstract bool EvaluateIsValid(string text);
    }

    /// <summary>Valid when the text is empty or reads as the Type within MinimumValue and MaximumValue.</summary>
    public class RangeValidator : BaseValidator
    {
        public ValidationDataType Type { get; set; }
        public string MinimumValue { get; set; }
        public string MaximumValue { get; set; }

        protected override bool EvaluateIsValid(string text)
        {
            if (text.Trim().Length == 0) return true;
            double value;
            if (!Read(text, out value)) return false;
            double limit;
            return (!Read(MinimumValue, out limit) || value >= limit) && (!Read(MaximumValue, out limit) || value <= limit);
        }

        private static bool Read(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value);
        }
    }

    /// <summary>Valid when the text is not empty (spaces alone count as empty).</summary>
    public class RequiredFieldValidator : BaseValidator
    {
        protected override bool EvaluateIsValid(string text)
        {
            return text.Trim().Length > 0;
        }
    }
}
