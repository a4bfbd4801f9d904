// Shows text in a box of the given width beside obj while the pointer is over it.
function showhint(text, obj, e, width) {
    var hint = document.getElementById("hintbox");
    if (!hint) {
        hint = document.createElement("div");
        hint.id = "hintbox";
        hint.style.cssText = "position:absolute;padding:2px;border:1px solid #999;background:#ffffe1;font:11px Verdana";
        document.body.appendChild(hint);
    }
    hint.innerHTML = text;
    hint.style.width = width;
    hint.style.left = e.pageX + 10 + "px";
    hint.style.top = e.pageY + 10 + "px";
    hint.style.display = "block";
    obj.onmouseout = function () { hint.style.display = "none"; };
}
