// The page's script that Home calls through JS interop.

window.gvPlay = id => {
    const audio = document.getElementById(id);
    if (!audio) return;
    audio.currentTime = 0;
    audio.play().catch(() => { });
};

let gvVideoUrl = null;

window.gvSetVideoBg = (base64, mime) => {
    const bytes = Uint8Array.from(atob(base64), c => c.charCodeAt(0));
    window.gvClearVideoBg();
    gvVideoUrl = URL.createObjectURL(new Blob([bytes], { type: mime }));
    return gvVideoUrl;
};

window.gvClearVideoBg = () => {
    if (gvVideoUrl) URL.revokeObjectURL(gvVideoUrl);
    gvVideoUrl = null;
};
