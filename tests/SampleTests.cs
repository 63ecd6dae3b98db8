/*
 * Drive the sample scene, build index 3, by typing, choosing and clicking, then check the texts
 * shown and the toggle animator's IsOn flag.
 */
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SampleTests : Play
    {
        [Fact]
        public void The_validators_take_digits_and_format_a_phone_number()
        {
            Start(3);
            // Non-digits are dropped, and the phone field stops at ten digits, so the later 55
            // adds nothing.
            Run("type Canvas/DigitInput 4a2-7", "type Canvas/PhoneInput 12x34567890", "type Canvas/PhoneInput 55");

            Assert.Equal("427", Get<TMP_Text>("Canvas/DigitInput/Text").text);
            Assert.Equal("(123) 456-7890", Get<TMP_Text>("Canvas/PhoneInput/Text").text);
        }

        [Fact]
        public void The_dropdown_sample_asks_for_a_selection_and_the_toggle_sets_the_animator()
        {
            Start(3);
            Run("click Canvas/DropdownSample/Button");
            Assert.Equal("Error: Please make a selection", Get<TMP_Text>("Canvas/DropdownSample/Text").text);

            // Options are chosen by index, and the chosen indices 1 and 2 show in the result.
            Run("choose Canvas/DropdownSample/Dropdown 1", "choose Canvas/DropdownSample/DropdownWithPlaceholder 2", "click Canvas/DropdownSample/Button");
            Assert.Equal("Selected values:\n1 - 2", Get<TMP_Text>("Canvas/DropdownSample/Text").text);

            Run("click Canvas/Toggle/On");
            Assert.True(Get<Animator>("Canvas/Toggle").GetBool("IsOn"));
            Run("click Canvas/Toggle/Off");
            Assert.False(Get<Animator>("Canvas/Toggle").GetBool("IsOn"));
        }
    }
}
