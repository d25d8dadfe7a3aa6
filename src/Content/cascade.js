// Cascading selects: a select with data-cascade="<JSON action url>/" and data-target="<id of the next select>"
// fills the next select from the action's SelectList answer ([{Text, Value}]) when its value changes.
document.addEventListener('change', function (e) {
    var select = e.target, url = select.getAttribute('data-cascade');
    if (!url) return;
    var target = document.getElementById(select.getAttribute('data-target'));
    target.innerHTML = '<option value="0">-- Chọn --</option>';
    target.dispatchEvent(new Event('change', { bubbles: true }));
    if (select.value === '0') return;
    var xhr = new XMLHttpRequest();
    xhr.open('GET', url + select.value);
    xhr.onload = function () {
        JSON.parse(xhr.responseText).forEach(function (item) {
            var option = document.createElement('option');
            option.value = item.Value;
            option.textContent = item.Text;
            target.appendChild(option);
        });
    };
    xhr.send();
});
